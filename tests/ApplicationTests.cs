/*
 * Drives a TestApplication through pane delivery: a first request builds, initialises and begins a
 * pane, FinishedWithPane either caches it or disposes it, and a later matching request takes the
 * cached pane back. An unavailable reason on the application or on the request makes delivery
 * return an AppNotAvailableForm instead; the tests read back its notice lines and its AppInfo
 * menu, press that menu's buttons and collect what they publish through EventMediatorFacade.
 * NodeConfigHelper.Instance and EventMediatorFacade.Published are static and shared between tests,
 * so each test sets the master node, or subscribes and unsubscribes, itself.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Torrimex.Navsuite.Common;
using Torrimex.Navsuite.Common.Enumerations;
using Torrimex.Navsuite.Common.UI;
using Torrimex.Navsuite.EventMediator;
using Torrimex.Navsuite.EventMediatorPublishableEvents;
using Torrimex.Navsuite.ServerStatusTracking;
using Torrimex.Navsuite.UI;
using Xunit;

namespace Torrimex.Navsuite.Applications.Common.Tests
{
    /// <summary>
    /// Delivering panes, notice panes, their recovery menus, returning panes and disposing the
    /// application.
    /// </summary>
    public class ApplicationTests
    {
        /// <summary>
        /// Sub type and view are fixed strings, so repeated calls make identical requests; the
        /// cache tests depend on this to get a finished pane back.
        /// </summary>
        private static ChangePaneContentsEventArgs Request(ApplicationType type = ApplicationType.Chart)
        {
            return new ChangePaneContentsEventArgs(type, "Sub", "View", 0);
        }

        [Fact]
        public void DeliverPane_BuildsNamesAndBeginsThePane_ThenServesItFromTheCache()
        {
            TestApplication app = new TestApplication();
            TestPane pane = (TestPane)app.DeliverPane(Request());

            // Comparing one array lets a single failure report every field at once. PaneName is
            // expected to be the type's name ("Chart"), with the sub type and view copied from the
            // request.
            Assert.Equal(new object[] { 1, "Chart", "Sub", "View", 1, ApplicationType.Chart },
                         new object[] { pane.Initialised, pane.PaneName, pane.PaneSubType, pane.PaneSubSubType, pane.Began, pane.ApplicationType });

            app.FinishedWithPane(pane);
            Assert.True(pane.PaneIsInCache);
            // Taking the pane back clears its cache flag. Began rises to 2 while Initialised stays
            // 1, so a cached pane is begun again but not initialised again.
            Assert.Same(pane, app.DeliverPane(Request()));
            Assert.False(pane.PaneIsInCache);
            Assert.Equal(1, pane.Initialised);
            Assert.Equal(2, pane.Began);
        }

        [Fact]
        public void DeliverPane_ThrowsWhenTheSubclassDeliversNoPane()
        {
            // DeliverNothing makes the subclass return no pane, and delivery must turn that into
            // an ApplicationException.
            TestApplication app = new TestApplication { DeliverNothing = true };
            Assert.Throws<ApplicationException>(() => app.DeliverPane(Request()));
        }

        [Theory]
        [InlineData(false, "ChartUnavailable||CHECK CHART KEY ON MASTER|CHECK CHARTS ON MASTER|MASTER IS NAV-MASTER")]
        [InlineData(true, "ChartUnavailable||CHECK CHART KEY|CHECK CHARTS|THIS NODE IS MASTER")]
        public void ChartServerUnavailable_NoticeAdvisesByWhetherThisNodeIsMaster(bool master, string lines)
        {
            // IsMaster compares with OrdinalIgnoreCase, so the lower-cased machine name still
            // counts as this node. With "NAV-MASTER" the notice instead names the master and
            // advises checking there.
            NodeConfigHelper.Instance.MasterNode = master ? Environment.MachineName.ToLower() : "NAV-MASTER";
            TestApplication app = new TestApplication { Reason = AppUnavailableReason.ChartServerUnavailable };

            // Assert.IsType returns the pane already cast, so its Available flag can be read
            // directly; a notice pane is expected to be unavailable.
            AppNotAvailableForm notice = Assert.IsType<AppNotAvailableForm>(app.DeliverPane(Request()));

            Assert.Equal(lines, string.Join("|", notice.Notices));
            Assert.False(notice.Available);
        }

        [Theory]
        [InlineData(AppUnavailableReason.NavsuiteMasterUnavailable, ApplicationType.Chart, "ChartUnavailable||NavsuiteMasterUnavailable|MASTER IS NAV-MASTER")]
        [InlineData(AppUnavailableReason.MediaServerUnavailable, ApplicationType.Video, "VideoUnavailable||MediaServerUnavailable|MEDIA SERVER IS NAV-MEDIA")]
        [InlineData(AppUnavailableReason.NetworkUnavailable, ApplicationType.VideoCapture, "VideoCaptureUnavailable||NetworkUnavailable|MEDIA SERVER IS NAV-MEDIA")]
        [InlineData(AppUnavailableReason.NetworkUnavailable, ApplicationType.Chart, "ChartUnavailable||NetworkUnavailable")]
        [InlineData(AppUnavailableReason.CD_DVD_DriveUnavaialble, ApplicationType.Video, "No DVD/CD Player Available")]
        [InlineData(AppUnavailableReason.MediaServerNotSet, ApplicationType.Video, "VideoUnavailable||MediaServerNotSet")]
        public void RequestsOwnReason_IsKeptAndGivesItsNoticeLines(AppUnavailableReason reason, ApplicationType type, string lines)
        {
            NodeConfigHelper.Instance.MasterNode = "NAV-MASTER";
            // The application's own reason is ChartServerUnavailable, but every row expects the
            // lines of the request's reason, so a reason carried by the request wins. The media
            // server name in the Video and VideoCapture rows comes from
            // MediaServerAvailabilityHandler, which reads appSettings. For a Chart pane,
            // NetworkUnavailable adds no server line.
            TestApplication app = new TestApplication { Reason = AppUnavailableReason.ChartServerUnavailable };
            ChangePaneContentsEventArgs request = Request(type);
            request.AppUnavailableReason = reason;

            PaneBaseControl notice = app.DeliverPane(request);

            Assert.Equal(lines, string.Join("|", notice.Notices));
        }

        [Fact]
        public void UnavailableSubType_ShowsTheViewsLinesWithAnEmptyAppInfoMenu()
        {
            TestApplication app = new TestApplication();
            // With the UnavailableApp sub type, the view string holds the notice lines separated
            // by '|', here split into two lines.
            PaneBaseControl notice = app.DeliverPane(new ChangePaneContentsEventArgs(ApplicationType.Chart, ApplicationBase.UnavailableApp, "NO LICENCE|CALL SUPPORT", 0));

            Assert.IsType<AppNotAvailableForm>(notice);
            Assert.Equal(new[] { "NO LICENCE", "CALL SUPPORT" }, notice.Notices);
            notice.Controller.SetUpApplicationMenu(new MenuController());
            Assert.Equal(ApplicationMenu.AppInfo.ToString(), notice.ApplicationMenu.Name);
            // MenuController's AppInfo layout is empty, so the current panel holds no buttons.
            Assert.Empty(notice.ApplicationMenu.CurrentPanel.Controls);
        }

        [Fact]
        public void CachedPane_IsReplacedByANoticeWhileItsApplicationIsUnavailable()
        {
            TestApplication app = new TestApplication();
            PaneBaseControl pane = app.DeliverPane(Request());
            app.FinishedWithPane(pane);

            // The reason is changed only after the pane has been cached, so the next request must
            // return a notice and not the cached pane.
            app.Reason = AppUnavailableReason.NetworkUnavailable;
            PaneBaseControl notice = app.DeliverPane(Request());

            Assert.IsType<AppNotAvailableForm>(notice);
            Assert.Equal("ChartUnavailable||NetworkUnavailable", string.Join("|", notice.Notices));
        }

        /// <summary>
        /// The dark pixel rows of a painted notice pane: where its lines stand and how tall they are.
        /// </summary>
        internal static List<int> PaintedTextRows(PaneBaseControl pane, Size size)
        {
            // The size is set before drawing, so the pane lays out its text for this area.
            pane.Size = size;
            List<int> rows = new List<int>();
            using (Bitmap bitmap = new Bitmap(size.Width, size.Height))
            {
                pane.DrawToBitmap(bitmap, new Rectangle(Point.Empty, size));
                // A 5-pixel margin on every side is left out, so only the inner area is scanned.
                // Rows are added in rising y, so the list is sorted.
                for (int y = 5; y < size.Height - 5; y++)
                {
                    for (int x = 5; x < size.Width - 5; x++)
                    {
                        // Brightness runs from 0 for black to 1 for white, so only dark text
                        // pixels fall under 0.2. The break records each row once, however many
                        // dark pixels it holds.
                        if (bitmap.GetPixel(x, y).GetBrightness() < 0.2f)
                        {
                            rows.Add(y);
                            break;
                        }
                    }
                }
            }
            return rows;
        }

        [Fact]
        public void NoticePane_PaintsItsLinesCentred_InTheLargestFontThatFits()
        {
            AppNotAvailableForm large = new AppNotAvailableForm(new[] { "CHART UNAVAILABLE" });
            AppNotAvailableForm small = new AppNotAvailableForm(new[] { "CHART UNAVAILABLE" });

            List<int> largeRows = PaintedTextRows(large, new Size(688, 563));
            List<int> smallRows = PaintedTextRows(small, new Size(160, 60));

            Assert.NotEmpty(smallRows);
            // The midpoint of the first and last dark rows must lie within 15 pixels of 281 (563 /
            // 2), which means the text is centred vertically.
            Assert.InRange((largeRows.First() + largeRows.Last()) / 2, 563 / 2 - 15, 563 / 2 + 15);
            // The same line takes more than five extra pixel rows in the large pane, which shows a
            // larger font there. The message reports both counts on failure.
            Assert.True(largeRows.Count > smallRows.Count + 5, largeRows.Count + " rows against " + smallRows.Count);
        }

        [Fact]
        public void ChartServerNotice_MenuRetriesMasterSelectionLaunchesLicencesAndRereadsTheKey()
        {
            TestApplication app = new TestApplication { Reason = AppUnavailableReason.ChartServerUnavailable };
            PaneBaseControl notice = app.DeliverPane(Request());
            notice.ContentControl = new TestHost();
            notice.Controller.SetUpApplicationMenu(new MenuController());
            // LT.Get returns the key itself, so the captions equal the layout strings. The button
            // names used below are "btn" plus the caption without spaces, for example
            // "btnChartLicences".
            Assert.Equal(new[] { "Retry Master Selection", "Chart Licences", "Reread Chart Key" },
                         notice.ApplicationMenu.CurrentPanel.Controls.Cast<Control>().Select(c => c.Text));

            List<System.EventArgs> published = new List<System.EventArgs>();
            Action<System.EventArgs> listener = published.Add;
            // Published is static, so the listener is removed in the finally block; otherwise this
            // list would keep collecting events from later tests.
            EventMediatorFacade.Published += listener;
            // A fresh temporary path that does not exist yet, so the first press finds no chart
            // manager.
            string chartManager = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".exe");
            AppSettingsHelper.ChartManagerPath = chartManager;
            try
            {
                Panes.MenuButton(notice, "btnChartLicences").ActivateButton();
                // With no file at ChartManagerPath, pressing Chart Licences must publish nothing.
                Assert.Empty(published);

                File.WriteAllText(chartManager, "");
                Panes.MenuButton(notice, "btnChartLicences").ActivateButton();
                // Once an empty file exists at that path, the same press must publish exactly one
                // Launch request for this machine.
                ApplicationManagementEventArgs launch = Assert.IsType<ApplicationManagementEventArgs>(Assert.Single(published));
                Assert.Equal(new object[] { AppManagementEvent.Launch, Environment.MachineName, "_chartDatabaseUpdate" },
                             new object[] { launch.ManagementEvent, launch.MachineName, launch.Application });

                Panes.MenuButton(notice, "btnRereadChartKey").ActivateButton();
                // Index 1: the rereading request follows the launch event already in the list.
                Assert.IsType<RereadChartKeyRequestedEventArgs>(published[1]);

                int windows = Application.OpenForms.Count;
                Panes.MenuButton(notice, "btnRetryMasterSelection").ActivateButton();
                // The status dialog is shown without blocking, so it appears as the next open
                // form; closing it keeps the window from outliving the test.
                Form status = Application.OpenForms[windows];
                Assert.Equal("Master Status", status.Text);
                status.Close();
            }
            finally
            {
                EventMediatorFacade.Published -= listener;
                // File.Delete does not throw when the file is missing, so this cleanup also holds
                // if the test fails before the file is written.
                File.Delete(chartManager);
            }
        }

        [Theory]
        [InlineData(AppUnavailableReason.NavsuiteMasterUnavailable, "Retry Master Selection")]
        [InlineData(AppUnavailableReason.MediaServerUnavailable, "")]
        public void OtherNotices_MenuHoldsRetryOnlyForTheMaster_ElseNothing(AppUnavailableReason reason, string captions)
        {
            TestApplication app = new TestApplication { Reason = reason };
            PaneBaseControl notice = app.DeliverPane(Request());

            notice.Controller.SetUpApplicationMenu(new MenuController());

            // Joining no captions gives "", so the media server row expects an empty menu.
            Assert.Equal(captions, string.Join("|", notice.ApplicationMenu.CurrentPanel.Controls.Cast<Control>().Select(c => c.Text)));
        }

        [Fact]
        public void FinishedWithPane_DisposesAPaneThatIsNotCached_OrThatANewerPaneReplacesInTheCache()
        {
            TestApplication app = new TestApplication();
            TestPane pane = (TestPane)app.DeliverPane(Request());
            // Turning caching off makes FinishedWithPane dispose the pane instead of keeping it.
            pane.Cache = false;

            app.FinishedWithPane(pane);

            Assert.True(pane.IsDisposed);
            PaneBaseControl older = app.DeliverPane(Request());
            // The cache is empty after the dispose, so both requests build new panes.
            PaneBaseControl newer = app.DeliverPane(Request());
            Assert.NotSame(pane, older);
            app.FinishedWithPane(older);
            // Finishing the newer pane after the older one replaces the older pane in the cache
            // and disposes it; the next request gets the newer one back.
            app.FinishedWithPane(newer);
            Assert.True(older.IsDisposed);
            Assert.Same(newer, app.DeliverPane(Request()));
        }

        [Fact]
        public void Dispose_OnTheGuiThreadDisposesDeliveredPanesAndTakesThemOffTheirParents_ElsewhereThrows()
        {
            TestApplication app = new TestApplication();
            PaneBaseControl pane = app.DeliverPane(Request());
            Panel frame = new Panel();
            frame.Controls.Add(pane);

            // Assert.Throws demands exactly Exception, not a subclass. On the test thread, Dispose
            // must throw and leave the pane alive.
            Assert.Throws<Exception>(() => app.Dispose());
            Assert.False(pane.IsDisposed);

            Exception error = null;
            // An exception on another thread would not fail the test, so it is caught and checked
            // after Join. The thread's name "GUI Thread" is what this call is expected to be
            // allowed on.
            Thread gui = new Thread(() => { try { app.Dispose(); } catch (Exception ex) { error = ex; } });
            gui.Name = "GUI Thread";
            gui.Start();
            gui.Join();

            Assert.Null(error);
            Assert.True(pane.IsDisposed);
            Assert.Empty(frame.Controls);
        }
    }
}
