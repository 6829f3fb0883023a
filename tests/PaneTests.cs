/*
 * Drives a TestPane, or a two-dimensional pane, through Panes.Ready. It checks rendering, key
 * handling and lifecycle against the host's recorded calls and the shared static mode, mapping and
 * cursor. Hard keys reach the pane through ZoomEvent, PanEvent, AppKey, FocusTransfer and the tick
 * and cross handlers. What those keys do depends on whether a dialog is open, on the canvas, and
 * on pane options that TestPane exposes as fields. Two small helpers record the mouse events that
 * reach a view handler and which menu buttons changed state.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Torrimex.Navsuite.Common;
using Torrimex.Navsuite.Common.Enumerations;
using Torrimex.Navsuite.Common.UI;
using Torrimex.Navsuite.Geo;
using Torrimex.Navsuite.SharedLocalModules;
using Torrimex.Navsuite.UI;
using Torrimex.Navsuite.UICanvas;
using Xunit;

namespace Torrimex.Navsuite.Applications.Common.Tests
{
    /// <summary>
    /// Theme and borders, hard keys, menu mode, availability, two-dimensional focus, error
    /// messages, the cache timer, the cursor and cleanup.
    /// </summary>
    public class PaneTests
    {
        /// <summary>
        /// Records each mouse call with its location, so the tick-key test can check where a canvas
        /// click landed.
        /// </summary>
        private class ViewHandler : IViewHandler
        {
            public List<string> Events = new List<string>();
            public void MouseDown(object sender, MouseEventArgs e) { Events.Add("down " + e.Location); }
            public void MouseUp(object sender, MouseEventArgs e) { Events.Add("up " + e.Location); }
        }

        /// <summary>
        /// Subscribes to StateChanged on each named button of the current menu panel and appends
        /// that button's name, in order, whenever it fires.
        /// </summary>
        private static List<string> Pressed(PaneBaseControl pane, params string[] names)
        {
            List<string> pressed = new List<string>();
            foreach (string name in names)
                Panes.MenuButton(pane, name).StateChanged += (sender, e) => pressed.Add(name);
            return pressed;
        }

        [Fact]
        public void Theme_ColoursTitleBordersAndBackground_ActivationLightsAndDimsTheBorders()
        {
            TestPane pane = Panes.Ready(new TestHost());
            Theme theme = pane.CurrentTheme;
            pane.ShowTitle = true;
            pane.PageTitle = "Route Planning";
            // The title label is expected as the last child of the inner panel once ShowTitle and
            // PageTitle are set.
            Label title = (Label)pane.Panel.Controls[pane.Panel.Controls.Count - 1];

            // The title takes the theme's title colours. The pane's own background uses the
            // inactive border colour even while the pane is active.
            Assert.Equal(new object[] { "Route Planning", true, theme.GetColor("PageTitleBackColor"), theme.GetColor("PageTitleForeColor"), theme.GetColor("PaneInactiveBorderColor") },
                         new object[] { title.Text, title.Visible, title.BackColor, title.ForeColor, pane.BackColor });
            // Ready activated the pane, so the borders show the active colour until DeactivatePane
            // dims them.
            Assert.All(pane.Borders, b => Assert.Equal(theme.GetColor("PaneActiveBorderColor"), b.BackColor));

            pane.DeactivatePane();
            Assert.All(pane.Borders, b => Assert.Equal(theme.GetColor("PaneInactiveBorderColor"), b.BackColor));
        }

        [Fact]
        public void ActivatePane_PicksTheMenuPanelSetOnce_ThenMainPanel()
        {
            TestPane pane = Panes.Ready(new TestHost());

            // SetMenuPanel applies to the next activation only. That activation selects OtherPanel
            // and focuses its first button, and the activation after it falls back to MainPanel.
            pane.SetMenuPanel("OtherPanel");
            pane.ActivatePane();
            Assert.Equal("OtherPanel", pane.ApplicationMenu.CurrentPanel.Name);
            Assert.Same(Panes.MenuButton(pane, "btnOther"), pane.GetFocusManager().GetFocus());

            pane.ActivatePane();
            Assert.Equal("MainPanel", pane.ApplicationMenu.CurrentPanel.Name);
        }

        [Fact]
        public void ActivatePane_ForNavAssist_SetsTheModeByWhetherTheMenuIsVisible()
        {
            TestHost host = new TestHost();
            TestPane pane = Panes.Ready(host);
            pane.Canvas = new Canvas { Size = new Size(200, 100) };
            // The product is static, so it is reset in finally to keep later tests on the default
            // path.
            AppSettingsHelper.Product = ProductCode.NAVASSIST1;
            try
            {
                // For this product the mode follows the host: a hidden menu gives Pan_Zoom and a
                // visible one gives Menu.
                host.MenuVisible = false;
                pane.ActivatePane();
                Assert.Equal(UIMode.Pan_Zoom, SharedModuleManager.UIModeHandler.Mode);

                host.MenuVisible = true;
                pane.ActivatePane();
                Assert.Equal(UIMode.Menu, SharedModuleManager.UIModeHandler.Mode);
            }
            finally
            {
                AppSettingsHelper.Product = ProductCode.None;
            }
        }

        [Theory]
        [InlineData(false, 688, 563, 4, 4, 680, 555)]
        [InlineData(true, 688, 563, 4, 60, 680, 499)]
        [InlineData(true, 300, 200, 4, 34, 292, 162)]
        public void AvailableRegion_LiesInsideTheBorder_AndBelowATitleOfATenthOrTheThemesHeight(bool showTitle, int width, int height, int x, int y, int regionWidth, int regionHeight)
        {
            // The border is 4 on each side, so 688 by 563 gives 680 by 555 at (4,4). With a title,
            // a pane 563 high gets a 56 pixel title, a tenth rounded down, giving y 60 and height
            // 499. A pane 200 high gets 30 pixels, more than its tenth, giving y 34 and height
            // 162.
            TestPane pane = Panes.Ready(new TestHost());
            pane.Size = new Size(width, height);

            pane.ShowTitle = showTitle;

            Assert.Equal(new Rectangle(x, y, regionWidth, regionHeight), pane.AvailableRegion);
        }

        [Fact]
        public void Size_RefusesZero_AndPublishesTheError()
        {
            TestPane pane = Panes.Ready(new TestHost());
            // The listener captures the error the setter publishes. It is removed in finally so
            // later trace output is not collected.
            StringWriter trace = new StringWriter();
            TextWriterTraceListener listener = new TextWriterTraceListener(trace);
            Trace.Listeners.Add(listener);
            try
            {
                pane.Size = new Size(0, 300);
            }
            finally
            {
                Trace.Listeners.Remove(listener);
            }

            // A zero width is refused and the previous 688 by 563 size is kept.
            Assert.Equal(new Size(688, 563), pane.Size);
            Assert.Contains("Size set to an invalid value", trace.ToString());
        }

        [Fact]
        public void ZoomEvent_GoesToTheTopDialog_ElseToAnOpenListEditor()
        {
            TestPane pane = Panes.Ready(new TestHost());
            // A scale box added straight to the panel is ignored by zoom until its list editor is
            // open.
            NavTextBoxBase scale = new NavTextBoxBase { Text = "1:50000" };
            pane.Panel.Controls.Add(scale);
            Assert.False(pane.ZoomEvent(Keys.Add));

            // With the editor open, Add moves from the current 1:50000 to 1:100000, the value
            // after it in the list.
            scale.OpenEditor("1:25000", "1:50000", "1:100000");
            Assert.True(pane.ZoomEvent(Keys.Add));
            Assert.Equal("1:100000", scale.Text);

            // Once a dialog is open the zoom goes to it alone. The message dialog does not handle
            // zoom, so false comes back and the scale is untouched.
            pane.ShowMessage("Route saved", "Saved", "Ok", "Cancel");
            Assert.False(pane.ZoomEvent(Keys.Subtract));
            Assert.Equal("1:100000", scale.Text);
        }

        [Fact]
        public void PanAndAppKeys_GoOnlyToTheTopDialog_WhichScrollsOnPanUpAndDown()
        {
            TestPane pane = Panes.Ready(new TestHost());
            // Without a dialog, neither pan keys nor app keys are handled.
            Assert.False(pane.PanEvent(Keys.Down));
            Assert.False(pane.AppKey(Keys.Down));

            pane.ShowReport("one\ntwo\nthree", "Report");
            // The report scrolls on Down but does not handle Left.
            Assert.True(pane.PanEvent(Keys.Down));
            Assert.False(pane.PanEvent(Keys.Left));
            pane.CloseDialog();

            // The grid also takes Down, through AppKey.
            pane.ShowMessageGrid(new List<string[]> { new[] { "WP1" }, new[] { "WP2" } }, "Waypoints", null, 1, 20, null);
            Assert.True(pane.AppKey(Keys.Down));
        }

        [Fact]
        public void FocusTransfer_ForcesMenuModeWithoutAControlShape_AndMovesOverTheMenu()
        {
            TestPane pane = Panes.Ready(new TestHost());
            List<UIMode> modes = Panes.RecordModes();
            // Ready leaves the focus on the first menu button.
            Assert.Same(Panes.MenuButton(pane, "btnOne"), pane.GetFocusManager().GetFocus());

            // With no control shape on the canvas, the transfer forces Menu mode, notified once,
            // and moves the focus down.
            pane.FocusTransfer(Keys.Down);
            Assert.Same(Panes.MenuButton(pane, "btnTwo"), pane.GetFocusManager().GetFocus());
            Assert.Equal("Menu", string.Join(",", modes));

            // Two more moves pass btnBack and wrap round to btnOne, so the three buttons form a
            // cycle.
            pane.FocusTransfer(Keys.Down);
            pane.FocusTransfer(Keys.Down);
            Assert.Same(Panes.MenuButton(pane, "btnOne"), pane.GetFocusManager().GetFocus());

            // With a control shape present, the transfer no longer forces Menu mode.
            pane.Canvas = new Canvas { ControlShape = new object() };
            SharedModuleManager.UIModeHandler.Mode = UIMode.Pan_Zoom;
            pane.FocusTransfer(Keys.Down);
            Assert.Equal(UIMode.Pan_Zoom, SharedModuleManager.UIModeHandler.Mode);
        }

        [Fact]
        public void TickKey_PressesADirectOk_ElseClicksAtTheCanvasCursor_ElseGoesToTheFocus()
        {
            TestPane pane = Panes.Ready(new TestHost());
            List<string> pressed = Pressed(pane, "btnOne", "btnTwo");
            ViewHandler view = new ViewHandler();
            // The canvas is 360 by 180 and its cursor is set in globe coordinates; the expected
            // click point {X=270,Y=45} is where that cursor lies on the canvas.
            pane.Canvas = new Canvas { Size = new Size(360, 180), ViewHandler = view };
            pane.Canvas.SetCursorPosition(new GlobePoint(45, 90));

            // With the arrow cursor that Ready set and no direct OK button, the tick becomes a
            // mouse down and up at the canvas cursor, and no button is pressed.
            pane.HandleTickKey();
            Assert.Equal(new[] { "down {X=270,Y=45}", "up {X=270,Y=45}" }, view.Events);

            // With the cross cursor, the tick goes to the focused btnOne instead of the canvas.
            CursorManager.Instance.CursorType = CursorType.Cross;
            pane.HandleTickKey();
            Assert.Equal(new[] { "btnOne" }, pressed);

            // A direct OK button takes precedence. btnTwo is pressed although it lacks the focus,
            // and no further click reaches the view.
            Panes.MenuButton(pane, "btnTwo").IsDirectOK = true;
            pane.HandleTickKey();
            Assert.Equal(new[] { "btnOne", "btnTwo" }, pressed);
            Assert.Equal(2, view.Events.Count);
        }

        [Fact]
        public void CrossKey_OnTheMainMenuGoesToPaneMode_ElseToTheMenuPanelsReturnButton()
        {
            TestPane pane = Panes.Ready(new TestHost());
            List<string> pressed = Pressed(pane, "btnBack");
            List<UIMode> modes = Panes.RecordModes();
            // This assignment causes the single Menu notification that the first assertion
            // expects.
            SharedModuleManager.UIModeHandler.Mode = UIMode.Menu;

            // With MainMenu false, the cross presses the current panel's Return button, btnBack,
            // and leaves the mode alone.
            pane.HandleCrossKey();
            Assert.Equal(new[] { "btnBack" }, pressed);
            Assert.Equal("Menu", string.Join(",", modes));

            // On the main menu, the cross instead switches to the pane's own mode, Pan_Zoom, and
            // presses nothing.
            pane.MainMenu = true;
            pane.HandleCrossKey();
            Assert.Equal("Menu,Pan_Zoom", string.Join(",", modes));
            Assert.Single(pressed);
        }

        [Fact]
        public void ToggleMenuMode_FlipsTheStickyMenu_AndAppliesItOnlyWithoutADialog()
        {
            // The host starts with its menu hidden, so the first toggle has something to show.
            TestHost host = new TestHost { MenuVisible = false };
            TestPane pane = Panes.Ready(host);

            // Without a dialog, toggling sets the sticky menu, shows it and enters Menu mode.
            pane.ToggleMenuMode();
            Assert.True(host.StickyMenu && host.MenuVisible);
            Assert.Equal(UIMode.Menu, SharedModuleManager.UIModeHandler.Mode);

            pane.ShowMessage("Route saved", "Saved", "Ok", "Cancel");
            // With a dialog open, the toggle still turns the sticky menu and its visibility off,
            // but the mode stays Menu, as the open dialog set it.
            pane.ToggleMenuMode();
            Assert.False(host.StickyMenu || host.MenuVisible);
            Assert.Equal(UIMode.Menu, SharedModuleManager.UIModeHandler.Mode);
        }

        [Theory]
        [InlineData(MenuIndicatorMode.Off, UIMode.Menu, false)]
        [InlineData(MenuIndicatorMode.On, UIMode.Pan_Zoom, true)]
        [InlineData(MenuIndicatorMode.FocusDependent, UIMode.Menu, true)]
        [InlineData(MenuIndicatorMode.FocusDependent, UIMode.Pan_Zoom, false)]
        public void MenuModeIndicator_FollowsThePanesOption(MenuIndicatorMode option, UIMode mode, bool shown)
        {
            // Off never shows the indicator and On always does. FocusDependent shows it only in
            // Menu mode.
            TestPane pane = Panes.Ready(new TestHost());
            pane.Indicator = option;

            pane.SetMenuModeIndicator(mode);

            Assert.Equal(shown, pane.ApplicationMenu.ShowMenuIndicator);
        }

        [Theory]
        [InlineData(UIMode.Menu, UIMode.Walk, OP30MappingEnum.MENU_ONLY)]
        [InlineData(UIMode.Pan_Zoom, UIMode.Menu, OP30MappingEnum.MENU_ONLY)]
        [InlineData(UIMode.Pan_Zoom, UIMode.Walk, OP30MappingEnum.WALK_MODE)]
        [InlineData(UIMode.Walk, UIMode.Pan_Zoom, OP30MappingEnum.PAN_ZOOM)]
        public void OP30Mapping_IsMenuOnlyInMenuMode_ElseByThePanesMode(UIMode mode, UIMode paneMode, OP30MappingEnum mapping)
        {
            // Menu mode always maps to MENU_ONLY. Otherwise the pane's own mode decides: Menu,
            // Walk and Pan_Zoom map to MENU_ONLY, WALK_MODE and PAN_ZOOM.
            TestPane pane = Panes.Ready(new TestHost());
            pane.Mode = paneMode;

            pane.SetOP30Mapping(mode);

            Assert.Equal(mapping, OP30.OP30Mapping);
        }

        [Fact]
        public void Unavailable_HidesThePaneKeepsTheBordersAndDisablesTheMenu_AvailableRestoresThem()
        {
            TestPane pane = Panes.Ready(new TestHost());
            // Disabling the panel beforehand shows that availability changes leave the panel's own
            // Enabled state as it was.
            pane.Panel.Enabled = false;

            // Unavailable hides the inner panel, moves the borders onto the pane itself so they
            // stay shown, and disables the menu buttons.
            pane.Available = false;
            Assert.False(pane.Panel.Visible);
            Assert.All(pane.Borders, b => Assert.Same(pane, b.Parent));
            Assert.False(Panes.MenuButton(pane, "btnOne").Enabled);

            // Available shows the panel again, puts the borders back inside it and re-enables the
            // menu.
            pane.Available = true;
            Assert.True(pane.Panel.Visible);
            Assert.False(pane.Panel.Enabled);
            Assert.All(pane.Borders, b => Assert.Same(pane.Panel, b.Parent));
            Assert.True(Panes.MenuButton(pane, "btnOne").Enabled);
        }

        [Fact]
        public void UnavailablePane_PaintsItsNotices()
        {
            TestPane pane = Panes.Ready(new TestHost());
            // Notices are painted only while the pane is unavailable: the same paint finds no text
            // rows before the change and some after it.
            pane.Notices = new[] { "RADAR OFF" };
            Assert.Empty(ApplicationTests.PaintedTextRows(pane, new Size(400, 300)));

            pane.Available = false;
            Assert.NotEmpty(ApplicationTests.PaintedTextRows(pane, new Size(400, 300)));
        }

        [Fact]
        public void Pane2D_MovesTheFocusBetweenThePanesPanelAndItsMenu()
        {
            // The button goes into the inner panel before Ready, so it is there when the pane
            // activates and first places the focus.
            TestPane2D pane = new TestPane2D();
            MultiButton route = Panes.Button("btnRoute");
            route.SetBounds(100, 100, 80, 40);
            pane.Panel.Controls.Add(route);
            Panes.Ready(new TestHost(), pane);
            // Placing the menu at x 700, right of the button at x 100, gives Left and Right a
            // clear geometric answer.
            pane.ApplicationMenu.Location = new Point(700, 90);
            MultiButton menuButton = Panes.MenuButton(pane, "btnOne");
            Assert.Same(menuButton, pane.GetFocusManager().GetFocus());

            pane.FocusTransfer(Keys.Left);
            Assert.Same(route, pane.GetFocusManager().GetFocus());

            pane.FocusTransfer(Keys.Right);
            Assert.Same(menuButton, pane.GetFocusManager().GetFocus());
        }

        public class TestPane2D : PaneBaseControl2D
        {
            public NavsuitePanel Panel { get { return pnlPane; } }
        }

        [Theory]
        [InlineData(ErrorMessage.DVDDecoderUnavailable, "There are no support DVD Decoders installed on the system")]
        [InlineData(ErrorMessage.DVDNotPresent, "Please insert a DVD into the DVD ROM Drive")]
        [InlineData(ErrorMessage.CDMusicNotPresent, "Please insert a  music CD into the CDRom drive")]
        [InlineData(ErrorMessage.DVDPresent, "DVD present in the CDRom. Please insert music  CD into the CDRom")]
        [InlineData((ErrorMessage)99, "An unspecified error has occured")]
        public void ReturnErrorText_GivesEachMessagesText(ErrorMessage message, string text)
        {
            // The texts are compared exactly, spacing included. A value with no defined message,
            // 99 here, gets the general error text.
            Assert.Equal(text, ErrorMessages.ReturnErrorText(message));
        }

        [Fact]
        public void DisplayMessage_ShowsAMessageBoxCaptionedWithTheApplication()
        {
            List<string> shown = new List<string>();
            // A forms timer ticks on the message loop that the modal box runs. On each tick it
            // records the caption of every open form and closes it, which lets DisplayMessage
            // return.
            Timer closer = new Timer { Interval = 100 };
            closer.Tick += (sender, e) =>
            {
                // OpenForms is copied first because closing a form changes that collection during
                // the loop.
                foreach (Form form in new List<Form>(System.Linq.Enumerable.Cast<Form>(Application.OpenForms)))
                {
                    shown.Add(form.Text);
                    form.Close();
                }
            };
            closer.Start();

            ErrorMessages.DisplayMessage(ApplicationType.Video, ErrorMessage.DVDNotPresent, ErrorLevel.Warning);
            closer.Stop();

            // One closed form must have had exactly the caption Video.
            Assert.Contains("Video", shown);
        }

        [Fact]
        public void CacheTimer_HandsItsPaneOverOnce()
        {
            TestPane pane = new TestPane();
            // The timer holds its pane until the first GetAndClearTimerPane hands it over and
            // clears it; a second call gets null.
            CacheTimer timer = new CacheTimer(pane);

            Assert.Same(pane, timer.GetAndClearTimerPane());
            Assert.Null(timer.GetAndClearTimerPane());
        }

        [Fact]
        public void Cursor_ReachesTheControlsButMultiButtons_AndTheDialogs()
        {
            TestPane pane = Panes.Ready(new TestHost());
            // The button and label start with their own cursors, which shows which controls the
            // pane overrides.
            MultiButton route = new MultiButton { Cursor = Cursors.Cross };
            Label label = new Label { Cursor = Cursors.IBeam };
            pane.Panel.Controls.Add(route);
            pane.Panel.Controls.Add(label);

            // The pane's cursor reaches the inner panel, the label and the registered
            // MessageDialog, but the MultiButton keeps its own Cross.
            pane.Cursor = Cursors.Hand;

            Assert.Equal(new[] { Cursors.Hand, Cursors.Hand, Cursors.Cross, Cursors.Hand },
                         new[] { pane.Panel.Cursor, label.Cursor, route.Cursor, pane.GetNavDialog("MessageDialog").Cursor });
        }

        [Fact]
        public void Cleanup_ReleasesMenusDialogsControllerAndFocus_AndThePaneIsNoLongerValid()
        {
            TestPane pane = Panes.Ready(new TestHost());
            TestController controller = (TestController)pane.Controller;
            Assert.True(pane.IsValid());

            // After Cleanup the controller no longer holds the pane. The pane holds no controller,
            // focus manager or MessageDialog, and IsValid reports false.
            pane.Cleanup();

            Assert.False(pane.IsValid());
            Assert.Null(controller.Pane);
            Assert.Null(pane.Controller);
            Assert.Null(pane.GetFocusManager());
            Assert.Null(pane.GetNavDialog("MessageDialog"));
        }
    }
}
