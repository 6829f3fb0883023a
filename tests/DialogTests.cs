/*
 * Exercises the pane's dialog handling on panes built by Panes.Ready, which first resets the
 * shared static mode, mapping and cursor. Each test opens dialogs by key or through the Show
 * methods, drives them with the tick, cross and close calls, and then checks three things: the
 * dialog stack, the pane's child controls, and the host's recorded counts of maximise, minimise
 * and preserve calls. UIModeHandler and OP30 hold the static mode state the pane writes, and the
 * assertions read it back. The tests run one at a time because that state is shared.
 */
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using Torrimex.Navsuite.Common.UI;
using Torrimex.Navsuite.SharedLocalModules;
using Torrimex.Navsuite.UI;
using Xunit;

namespace Torrimex.Navsuite.Applications.Common.Tests
{
    /// <summary>
    /// The dialog stack, the message, report and grid dialogs, finding a control by name, and the
    /// controller helpers.
    /// </summary>
    public class DialogTests
    {
        /// <summary>
        /// Registers one generic dialog per key on an already activated pane, so later OpenDialog
        /// calls can find each one by its key.
        /// </summary>
        private static TestPane PaneWithDialogs(TestHost host, params string[] keys)
        {
            TestPane pane = Panes.Ready(host);
            foreach (string key in keys)
                pane.RegisterDialog(Panes.Dialog(key));
            return pane;
        }

        [Fact]
        public void DialogStack_ShowsOnlyTheTop_FirstOpenTakesOverThePane_LastCloseRestoresIt()
        {
            TestHost host = new TestHost();
            TestPane pane = PaneWithDialogs(host, "A", "B");
            // Switching away from MainPanel first lets the final close show that the pane restores
            // the panel that was current when the first dialog opened.
            pane.ApplicationMenu.SetCurrentPanel("OtherPanel");
            // Subscribes before any dialog opens, so the list holds every mode notified from here
            // on.
            List<UIMode> modes = Panes.RecordModes();

            // The first open hides the menu and calls maximise and preserve once each. It also
            // puts the UI in Menu mode with the MENU_ONLY mapping and takes the pane's own panel
            // out of its controls.
            pane.OpenDialog("A");
            Assert.Equal(new object[] { false, 1, 1, UIMode.Menu, OP30MappingEnum.MENU_ONLY, false },
                         new object[] { host.MenuVisible, host.Maximized, host.ViewsPreserved, SharedModuleManager.UIModeHandler.Mode,
                                        OP30.OP30Mapping, pane.Controls.Contains(pane.Panel) });

            // Opening B while it is already on top does not push it again, so the count stays at
            // 2.
            pane.OpenDialog("B");
            pane.OpenDialog("B");
            Assert.Equal(2, pane.OpenDialogCount);
            Assert.True(pane.IsDialogOnTop("B") && pane.IsDialogOnStack("A") && !pane.IsDialogOnTop("A"));
            Assert.Same(pane.GetNavDialog("B"), pane.TopDialog);
            // Only the top dialog is a child control; A stays on the stack but is detached.
            Assert.False(pane.Controls.Contains(pane.GetNavDialog("A")));

            // Closing B re-attaches A. Maximized is still 1 because only the first open takes over
            // the pane.
            pane.CloseDialog();
            Assert.True(pane.Controls.Contains(pane.TopDialog) && pane.IsDialogOnTop("A"));
            Assert.Equal(1, host.Maximized);

            // Closing the last dialog undoes the takeover: the panel and menu come back, the host
            // minimises once, OtherPanel is current again, and the mode returns to Pan_Zoom, which
            // is also the last mode notified.
            pane.CloseDialog();
            Assert.Equal(new object[] { 0, true, true, 1, "OtherPanel", UIMode.Pan_Zoom },
                         new object[] { pane.OpenDialogCount, host.MenuVisible, pane.Controls.Contains(pane.Panel), host.Minimized,
                                        pane.ApplicationMenu.CurrentPanel.Name, SharedModuleManager.UIModeHandler.Mode });
            Assert.Equal(UIMode.Pan_Zoom, modes[modes.Count - 1]);
            // With an empty stack, CloseDialog returns null.
            Assert.Null(pane.CloseDialog());
        }

        [Fact]
        public void CloseAllDialogs_RestoresThePaneOnce()
        {
            TestHost host = new TestHost();
            TestPane pane = PaneWithDialogs(host, "A", "B");
            pane.OpenDialog("A");
            pane.OpenDialog("B");

            // Closing two dialogs at once still minimises the host only one time.
            pane.CloseAllDialogs();

            Assert.False(pane.HasOpenDialogs);
            Assert.Equal(1, host.Minimized);
            Assert.True(pane.Controls.Contains(pane.Panel));
        }

        [Fact]
        public void CloseSubdialogs_ClosesThoseAboveTheKey_AndTheKeyItselfWhenInclusive()
        {
            TestHost host = new TestHost();
            TestPane pane = PaneWithDialogs(host, "A", "B", "C");
            pane.OpenDialog("A");
            pane.OpenDialog("B");
            pane.OpenDialog("C");

            // Non-inclusive: B and C, which sit above A, close. A stays on top and is re-attached,
            // while C is detached.
            pane.CloseSubdialogs("A", false);
            Assert.Equal(1, pane.OpenDialogCount);
            Assert.True(pane.IsDialogOnTop("A") && pane.Controls.Contains(pane.TopDialog));
            Assert.False(pane.Controls.Contains(pane.GetNavDialog("C")));

            pane.OpenDialog("B");
            // Inclusive: A closes as well, which empties the stack, so the pane is restored as it
            // is after a last close.
            pane.CloseSubdialogs("A", true);
            Assert.False(pane.HasOpenDialogs);
            Assert.True(pane.Controls.Contains(pane.Panel) && host.MenuVisible);
            Assert.Equal(UIMode.Pan_Zoom, SharedModuleManager.UIModeHandler.Mode);
            // The saved menu panel is taken afresh at each first open. A was first opened from
            // MainPanel, so reopening it from OtherPanel must restore OtherPanel, not the earlier
            // panel.
            pane.ApplicationMenu.SetCurrentPanel("OtherPanel");
            pane.OpenDialog("A");
            pane.CloseDialog();
            Assert.Equal("OtherPanel", pane.ApplicationMenu.CurrentPanel.Name);
        }

        [Fact]
        public void MessageOkCancel_TickPressesOk_CrossPressesCancel_EachAnsweringWithItsText()
        {
            TestPane pane = Panes.Ready(new TestHost());
            List<string> answers = new List<string>();

            // The callback records each answer's Response text. The same prompt is shown twice so
            // that the tick and the cross each answer one dialog.
            pane.ShowMessageOkCancel("Delete the route?", "Confirm", (sender, e) => answers.Add(e.Response));
            NavMessageDialog message = Assert.IsType<NavMessageDialog>(pane.TopDialog);
            Assert.Equal("Delete the route?", message.MessageText);
            Assert.Equal("Confirm", message.DialogTitle);
            // The OK button has the focus as the dialog opens, which is why a bare tick press
            // answers Ok.
            Assert.Same(pane.GetControl("btnOK"), pane.GetFocusManager().GetFocus());
            pane.HandleTickKey();

            pane.ShowMessageOkCancel("Delete the route?", "Confirm", (sender, e) => answers.Add(e.Response));
            pane.HandleCrossKey();

            Assert.Equal(new[] { "Ok", "Cancel" }, answers);
            Assert.False(pane.HasOpenDialogs);
        }

        [Fact]
        public void MessageWithoutButtonTexts_HidesThemAndShowsTheReturnPanel()
        {
            TestPane pane = Panes.Ready(new TestHost());
            List<string> answers = new List<string>();

            // An empty OK text and a null cancel text leave no direct OK button. The dialog shows
            // its ReturnPanel instead and btnOK is hidden.
            pane.ShowMessage("Route saved", "Saved", "", null, (sender, e) => answers.Add(e.Response));
            NavMessageDialog message = (NavMessageDialog)pane.TopDialog;
            Assert.Equal("ReturnPanel", message.DialogMenu.CurrentPanel.Name);
            Assert.Null(message.DirectOKButton);
            Assert.False(pane.GetControl("btnOK").Visible);

            // The tick then acts as Return. After answering, the dialog's menu is back on
            // MainPanel for its next use.
            pane.HandleTickKey();

            Assert.Equal(new[] { "Return" }, answers);
            Assert.Equal("MainPanel", message.DialogMenu.CurrentPanel.Name);
        }

        [Fact]
        public void Report_ShowsItsTextInCapitals_AndReturnClosesItAndClearsTheText()
        {
            TestPane pane = Panes.Ready(new TestHost());

            // The text goes in as two lower-case lines; the browser holds it split at the newline
            // and upper-cased.
            pane.ShowReport("passage plan\nchecked", "Report", true);
            NavGenericDialog report = (NavGenericDialog)pane.TopDialog;
            PlainTextBrowser browser = (PlainTextBrowser)report.GetAppControl();
            Assert.Equal("Report", report.DialogTitle);
            Assert.Equal(new[] { "PASSAGE PLAN", "CHECKED" }, browser.Lines);

            ((MultiButton)pane.GetControl("btnReturn")).ActivateButton();

            // Activating the report's Return button closes it and also empties the browser's text.
            Assert.False(pane.HasOpenDialogs);
            Assert.Equal("", browser.Text);
        }

        [Fact]
        public void MessageGrid_KeysItsRowsByIndex_AndReturnClosesIt()
        {
            TestPane pane = Panes.Ready(new TestHost());

            // Rows are keyed by their index in the list, so the first row is looked up as the
            // string "0" and the second as "1".
            pane.ShowMessageGrid(new List<string[]> { new[] { "WP1", "12.5" }, new[] { "WP2", "3.0" } }, "Waypoints", null, 2, 20, new[] { 2f, 1f });
            NavScrollingGridDialog grid = (NavScrollingGridDialog)pane.TopDialog;
            Assert.Equal("Waypoints", grid.DialogTitle);
            Assert.Equal(new[] { "WP1", "12.5" }, grid.GetRow("0"));
            Assert.Equal(new[] { "WP2", "3.0" }, grid.GetRow("1"));

            // The cross closes the grid in the same way Return closes a report.
            pane.HandleCrossKey();

            Assert.False(pane.HasOpenDialogs);
        }

        [Fact]
        public void GetControl_SearchesTheTopDialogFirst_ThenLowerOnes_ThenTheMenu()
        {
            TestPane pane = Panes.Ready(new TestHost());
            // With no dialog open, GetControl falls through to the application menu's current
            // panel.
            Assert.Same(Panes.MenuButton(pane, "btnOne"), pane.GetControl("btnOne"));

            pane.ShowMessage("Route saved", "Saved", "Ok", "Cancel");
            pane.ShowReport("text", "Report");
            NavDialog report = pane.TopDialog;

            // btnReturn is found in the report on top. btnOK exists only in the message below it,
            // and btnOne only in the menu, so each search level is reached once.
            Assert.Same(report.DialogMenu.CurrentPanel.GetControl("btnReturn"), pane.GetControl("btnReturn"));
            Assert.Equal("Ok", pane.GetControl("btnOK").Text);
            Assert.Same(Panes.MenuButton(pane, "btnOne"), pane.GetControl("btnOne"));
        }

        [Fact]
        public void Controller_ClosesTheDialog_AndRunsItsSliders()
        {
            TestPane pane = PaneWithDialogs(new TestHost(), "A");
            TestController controller = (TestController)pane.Controller;
            pane.OpenDialog("A");
            // PaneCloseDialog, called with empty change arguments as a button would call it,
            // closes the top dialog.
            controller.CloseByButton();
            Assert.False(pane.HasOpenDialogs);

            // Args built before CancelSlider still count as active, while args built after it do
            // not. The sleeps keep those three moments apart in time.
            controller.Start();
            ValueChangedEventArgs early = new ValueChangedEventArgs();
            Assert.True(controller.StillActive(early));
            Thread.Sleep(5);
            controller.Cancel();
            Thread.Sleep(5);
            Assert.True(controller.StillActive(early));
            Assert.False(controller.StillActive(new ValueChangedEventArgs()));

            // Dispose drops the controller's reference to the pane.
            controller.Dispose();
            Assert.Null(controller.Pane);
        }

        [Fact]
        public void InitSlider_TakesANonZeroValue_ElseTheNumberLeadingTheButtonText()
        {
            // No pane is given, since InitSlider acts only on the button passed in.
            TestController controller = new TestController(null);
            MultiButton button = new MultiButton { AdditionalButtonText = "-7 dB" };

            // A non-zero value is taken as is, so 3 gives 3.
            controller.Init(button, 3);
            Assert.Equal(3f, button.SliderValue);
            // Zero falls back to the number leading AdditionalButtonText, so "-7 dB" gives -7.
            controller.Init(button, 0);
            Assert.Equal(-7f, button.SliderValue);
            // Null with a text that starts with no number leaves the slider at its previous -7.
            button.AdditionalButtonText = "Off";
            controller.Init(button, null);
            Assert.Equal(-7f, button.SliderValue);
        }
    }
}
