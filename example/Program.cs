// The example host: one frame showing the pane that one application delivers for the request on
// the command line, as a host program joins the library.
//   Example.exe [reason [subType [view]]]
// reason is an AppUnavailableReason (AppAvailable when left out); the sub type _UNAVAILABLE_
// shows the view's lines, split on '|', as a notice.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Torrimex.Navsuite.Applications.Common;
using Torrimex.Navsuite.Common.Enumerations;
using Torrimex.Navsuite.Common.UI;
using Torrimex.Navsuite.UI;

namespace Example
{
    public static class Program
    {
        /// <summary>
        /// Main reads the reason, builds the application, and asks it for a pane for a Chart
        /// request. It then wraps that pane in one HostFrame and runs the message loop until the
        /// frame closes, so the application and pane live exactly as long as the window.
        /// </summary>
        [STAThread]
        public static void Main(string[] args)
        {
            // The thread name only labels trace and debugger output; Trace now also writes to the
            // console, so trace messages from the host show up there.
            Thread.CurrentThread.Name = "GUI Thread";
            Trace.Listeners.Add(new ConsoleTraceListener());
            // Enum.Parse ignores case here, so "appavailable" works; a name that matches no
            // AppUnavailableReason throws before any window is created.
            AppUnavailableReason reason = args.Length > 0
                ? (AppUnavailableReason)Enum.Parse(typeof(AppUnavailableReason), args[0], true)
                : AppUnavailableReason.AppAvailable;

            ExampleApplication application = new ExampleApplication(reason);
            application.Initialise();
            // The sub type and view default to empty strings when the command line stops short,
            // e.g. "Example.exe AppAvailable" sends "" for both.
            PaneBaseControl pane = application.DeliverPane(new ChangePaneContentsEventArgs(
                ApplicationType.Chart, args.Length > 1 ? args[1] : "", args.Length > 2 ? args[2] : "", 0));
            HostFrame frame = new HostFrame(pane);
            // The frame is the pane's IAppContentControl, the host side the pane can ask for the
            // active pane, the menu's visibility and maximising.
            pane.ContentControl = frame;
            // ShowMenu docks whatever the pane's ApplicationMenu holds, and SetUpApplicationMenu
            // of ExampleController is what assigns it, so this call has to come before ShowMenu.
            pane.Controller.SetUpApplicationMenu(new MenuController());
            pane.CurrentTheme = new Theme();
            frame.ShowMenu();
            // Buttons take the focus only once they are on screen.
            frame.Shown += delegate { pane.ActivatePane(); };
            // The pane is handed back to the application first, then the application is disposed,
            // so FinishedWithPane never runs on a disposed application.
            frame.FormClosed += delegate
            {
                application.FinishedWithPane(pane);
                application.Dispose();
            };
            Application.Run(frame);
        }
    }

    /// <summary>
    /// The host's frame for one pane: the pane fills it and its menu stands at the right while
    /// the menu is visible. The arrow keys, Enter (tick) and Escape (cross) go to the pane.
    /// </summary>
    public class HostFrame : Form, IAppContentControl
    {
        private readonly PaneBaseControl _Pane;
        /// <summary>
        /// Starts true, so ShowMenu shows the menu until MenuVisible is set false.
        /// </summary>
        private bool _MenuVisible = true;

        public HostFrame(PaneBaseControl pane)
        {
            _Pane = pane;
            Text = "Navsuite pane example";
            ClientSize = new Size(820, 563);
            BackColor = Color.Black;
            pane.Dock = DockStyle.Fill;
            Controls.Add(pane);
        }

        /// <summary>
        /// The menu is added after the filled pane, which puts it further back in the z-order;
        /// WinForms docks it first, giving it the right 112 pixels, and the pane fills what is
        /// left.
        /// </summary>
        public void ShowMenu()
        {
            _Pane.ApplicationMenu.Dock = DockStyle.Right;
            _Pane.ApplicationMenu.Width = 112;
            _Pane.ApplicationMenu.Visible = _MenuVisible;
            Controls.Add(_Pane.ApplicationMenu);
        }

        /// <summary>
        /// Hiding the menu lets the filled pane widen into the freed strip; showing it again
        /// narrows the pane by 112 pixels.
        /// </summary>
        public bool MenuVisible
        {
            get { return _MenuVisible; }
            set
            {
                _MenuVisible = value;
                _Pane.ApplicationMenu.Visible = value;
            }
        }

        public bool InstrumentBarVisible { get; set; }
        public bool InstrumentsBarDialog { set { } }
        public bool StickyMenu { get; set; }

        public PaneBaseControl ActivePane
        {
            get { return _Pane; }
        }

        // The one pane always fills the frame, so there is nothing to maximise, minimise or keep.
        public void MaximizeActivePane() { }
        public void MinimizeActivePane() { }
        public void PreserveView() { }

        /// <summary>
        /// ProcessCmdKey sees keys before the focused control does, so these six keys always go to
        /// the pane and never reach a button's own key handling. keyData carries the modifiers, so
        /// Shift+Up or Ctrl+Enter match no case and fall through to the base handling.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            switch (keyData)
            {
                case Keys.Up:
                case Keys.Down:
                case Keys.Left:
                case Keys.Right:
                    _Pane.FocusTransfer(keyData);
                    return true;
                case Keys.Enter:
                    _Pane.HandleTickKey();
                    return true;
                case Keys.Escape:
                    _Pane.HandleCrossKey();
                    return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }
    }

    /// <summary>
    /// An application that is unavailable for the reason it was given, else delivers its pane.
    /// </summary>
    public class ExampleApplication : ApplicationBase
    {
        /// <summary>
        /// Fixed at construction and never changed, so every request gets the same answer.
        /// </summary>
        private readonly AppUnavailableReason _Reason;

        public ExampleApplication(AppUnavailableReason reason)
        {
            _Reason = reason;
        }

        public override void Initialise()
        {
        }

        /// <summary>
        /// paneArgs is ignored: the reason is the same whatever the sub type or view.
        /// </summary>
        public override AppUnavailableReason GetAppUnavailableReason(ChangePaneContentsEventArgs paneArgs)
        {
            return _Reason;
        }

        /// <summary>
        /// Returns a new ExamplePane on each call, so each delivered pane has its own label and
        /// controller.
        /// </summary>
        protected override PaneBaseControl DeliverPaneChild(ChangePaneContentsEventArgs paneArgs)
        {
            return new ExamplePane();
        }
    }

    public class ExamplePane : PaneBaseControl
    {
        private readonly Label _lblAnswer = new Label();

        /// <summary>
        /// The label goes into the base's pnlPane, and the controller is created here, so the host
        /// can only call Controller.SetUpApplicationMenu after this has run.
        /// </summary>
        protected override void InitialisePaneChild()
        {
            PageTitle = "Route Planning";
            ShowTitle = true;
            // Fixed pixel bounds, not anchored, so the label does not move or stretch when the
            // frame is resized.
            _lblAnswer.SetBounds(40, 120, 600, 60);
            _lblAnswer.ForeColor = Color.White;
            _lblAnswer.Font = new Font(FontFamily.GenericSansSerif, 14);
            _lblAnswer.Text = "Use the menu at the right: arrows, Enter and Escape, or the mouse.";
            pnlPane.Controls.Add(_lblAnswer);
            Controller = new ExampleController(this);
        }

        public void ShowAnswer(string answer)
        {
            _lblAnswer.Text = "The message was answered: " + answer;
        }
    }

    public class ExampleController : ControllerBase
    {
        /// <summary>
        /// The constructor takes only an ExamplePane, which is what lets ShowMessage cast _pane
        /// back to ExamplePane.
        /// </summary>
        public ExampleController(ExamplePane pane)
        {
            _pane = pane;
        }

        /// <summary>
        /// All three buttons go into the single panel "MainPanel", and the menu becomes the pane's
        /// ApplicationMenu, which HostFrame.ShowMenu then docks.
        /// </summary>
        public override void SetUpApplicationMenu(MenuController menuController)
        {
            SoftKeyMenu menu = new SoftKeyMenu();
            menu.AddPanel("MainPanel");
            AddButton(menu, "Message", ShowMessage);
            AddButton(menu, "Report", ShowReport);
            AddButton(menu, "Grid", ShowGrid);
            _pane.ApplicationMenu = menu;
        }

        /// <summary>
        /// The name is "btn" plus the text, e.g. "btnReport"; the panel name must match the one
        /// AddPanel created, or the button has no panel to join.
        /// </summary>
        private static void AddButton(SoftKeyMenu menu, string text, MultiChangedEventHandler command)
        {
            MultiButton button = new MultiButton();
            button.Name = "btn" + text;
            button.Text = text;
            button.StateChanged += command;
            menu.AddButton("MainPanel", button);
        }

        /// <summary>
        /// The answer arrives later through the callback, which passes its Response string to
        /// ShowAnswer, so the label changes only once the message is answered.
        /// </summary>
        private void ShowMessage(object sender, MultiChangedEventArgs e)
        {
            ExamplePane pane = (ExamplePane)_pane;
            pane.ShowMessageOkCancel("Save the route before leaving?", "Action Required",
                                     (s, answer) => pane.ShowAnswer(answer.Response));
        }

        private void ShowReport(object sender, MultiChangedEventArgs e)
        {
            _pane.ShowReport("Passage plan checked against the charts on board. Two waypoints lie "
                             + "inside the safety contour and need a wider turn.\nNo other hazards found.", "Route Report");
        }

        /// <summary>
        /// Each row holds three strings: a waypoint name, its position and its speed.
        /// </summary>
        private void ShowGrid(object sender, MultiChangedEventArgs e)
        {
            List<string[]> rows = new List<string[]>
            {
                new[] { "WP1", "50 01.2N 001 12.4W", "12.5 kn" },
                new[] { "WP2", "50 03.8N 001 02.0W", "11.0 kn" },
                new[] { "WP3", "50 06.1N 000 55.7W", "9.5 kn" }
            };
            _pane.ShowMessageGrid(rows, "Waypoints", null, 3, 24, new[] { 1f, 3f, 2f });
        }
    }
}
