/*
 * Supplies the doubles and setup shared by the pane and dialog tests. TestHost implements the
 * frame interface and counts maximise, minimise and preserve calls. TestPane, TestApplication and
 * TestController make the protected hooks of their base classes settable or callable from tests.
 * Panes.Ready resets the shared static UI state and then wires a pane with frame, menu, theme and
 * controller before activating it, so each test starts from Pan_Zoom mode, the PAN_ZOOM mapping
 * and an arrow cursor.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Torrimex.Navsuite.Applications.Common;
using Torrimex.Navsuite.Common.UI;
using Torrimex.Navsuite.SharedLocalModules;
using Torrimex.Navsuite.UI;
using Torrimex.Navsuite.UICanvas;
using Xunit;

// The panes share static state (UI mode, keypad mapping, cursor), so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Torrimex.Navsuite.Applications.Common.Tests
{
    /// <summary>
    /// The host's frame, recording what the pane asks of it.
    /// </summary>
    public class TestHost : IAppContentControl
    {
        /// <summary>
        /// Starts visible; the dialog tests expect the pane to hide it on the first dialog open and
        /// show it again after the last close.
        /// </summary>
        public bool MenuVisible { get; set; } = true;
        public bool InstrumentBarVisible { get; set; }
        /// <summary>
        /// Writes are accepted and ignored.
        /// </summary>
        public bool InstrumentsBarDialog { set { } }
        public PaneBaseControl ActivePane { get; set; }
        public bool StickyMenu { get; set; }
        /// <summary>
        /// Each counter is raised by one of the three calls below. Tests compare them with exact
        /// counts, such as one maximise per dialog takeover.
        /// </summary>
        public int Maximized, Minimized, ViewsPreserved;

        public void MaximizeActivePane() { Maximized++; }
        public void MinimizeActivePane() { Minimized++; }
        public void PreserveView() { ViewsPreserved++; }
    }

    public class TestPane : PaneBaseControl
    {
        /// <summary>
        /// These count calls of the initialisation and processing hooks.
        /// </summary>
        public int Initialised, Began;
        /// <summary>
        /// Each field feeds the matching override below, so a test changes the pane's behaviour by
        /// plain assignment.
        /// </summary>
        public bool Cache = true, MainMenu;
        public Canvas Canvas;
        public MenuIndicatorMode Indicator = MenuIndicatorMode.FocusDependent;
        public UIMode Mode = UIMode.Pan_Zoom;

        /// <summary>
        /// Exposes the protected inner panel and border controls. Borders builds a new array on
        /// each read.
        /// </summary>
        public NavsuitePanel Panel { get { return pnlPane; } }
        public Control[] Borders { get { return new Control[] { pnlBorderLeft, pnlBorderRight, pnlBorderTop, pnlBorderBottom }; } }
        public override bool CacheThisPane { get { return Cache; } }
        public override Canvas GetCanvas() { return Canvas; }
        protected override bool ShowsMainMenu() { return MainMenu; }
        protected override MenuIndicatorMode UseMenuIndicator() { return Indicator; }
        protected override UIMode PaneMode { get { return Mode; } }
        protected override void InitialisePaneChild() { Initialised++; }
        public override void BeginProcessing() { Began++; }
    }

    public class TestApplication : ApplicationBase
    {
        /// <summary>
        /// Returned unchanged by GetAppUnavailableReason, whatever pane arguments are passed.
        /// </summary>
        public AppUnavailableReason Reason;
        /// <summary>
        /// When set, DeliverPaneChild yields null instead of a new TestPane.
        /// </summary>
        public bool DeliverNothing;

        public override void Initialise() { }

        public override AppUnavailableReason GetAppUnavailableReason(ChangePaneContentsEventArgs paneArgs)
        {
            return Reason;
        }

        protected override PaneBaseControl DeliverPaneChild(ChangePaneContentsEventArgs paneArgs)
        {
            return DeliverNothing ? null : new TestPane();
        }
    }

    public class TestController : ControllerBase
    {
        /// <summary>
        /// Stores the pane in the base's _pane field, which tests read back through Pane after
        /// Dispose and Cleanup.
        /// </summary>
        public TestController(PaneBaseControl pane) { _pane = pane; }
        public PaneBaseControl Pane { get { return _pane; } }
        /// <summary>
        /// These are public wrappers over protected base members, so tests can call them directly.
        /// </summary>
        public void CloseByButton() { PaneCloseDialog(this, new MultiChangedEventArgs()); }
        public void Start() { StartSlider(); }
        public void Cancel() { CancelSlider(); }
        public bool StillActive(ValueChangedEventArgs e) { return SliderStillActive(e); }
        public void Init(MultiButton button, object value) { InitSlider(button, value); }
    }

    public static class Panes
    {
        public static MultiButton Button(string name, bool isReturn = false)
        {
            return new MultiButton { Name = name, Text = name, IsReturn = isReturn };
        }

        /// <summary>
        /// A menu with MainPanel (btnOne, btnTwo, and a Return button btnBack) and OtherPanel.
        /// </summary>
        public static SoftKeyMenu Menu()
        {
            // btnBack is the Return button the cross key presses off the main menu. MainPanel is
            // made current last, so it is the starting panel.
            SoftKeyMenu menu = new SoftKeyMenu();
            menu.AddPanel("MainPanel");
            menu.AddButton("MainPanel", Button("btnOne"));
            menu.AddButton("MainPanel", Button("btnTwo"));
            menu.AddButton("MainPanel", Button("btnBack", true));
            menu.AddPanel("OtherPanel");
            menu.AddButton("OtherPanel", Button("btnOther"));
            menu.SetCurrentPanel("MainPanel");
            return menu;
        }

        /// <summary>
        /// A pane set up as a host sets it up: its frame, menu, theme and controller, activated.
        /// </summary>
        public static T Ready<T>(TestHost host, T pane) where T : PaneBaseControl
        {
            // Static state is reset first because an earlier test may leave another mode, mapping
            // or cursor behind.
            SharedModuleManager.UIModeHandler.Mode = UIMode.Pan_Zoom;
            OP30.OP30Mapping = OP30MappingEnum.PAN_ZOOM;
            CursorManager.Instance.CursorType = CursorType.Arrow;
            // 688 by 563 is the starting size that the size and region tests rely on.
            pane.Size = new Size(688, 563);
            // The frame, menu, theme and controller are in place before ActivatePane, which
            // colours the borders and focuses the menu using them.
            pane.ContentControl = host;
            pane.ApplicationMenu = Menu();
            pane.CurrentTheme = new Theme();
            pane.Controller = new TestController(pane);
            pane.ActivatePane();
            return pane;
        }

        public static TestPane Ready(TestHost host)
        {
            return Ready(host, new TestPane());
        }

        /// <summary>
        /// A dialog with a Return button in its menu's MainPanel.
        /// </summary>
        public static NavGenericDialog Dialog(string key)
        {
            // Only a MainPanel with a Return button is added, which is enough for dialogs that are
            // opened and closed by key.
            NavGenericDialog dialog = new NavGenericDialog(key);
            dialog.DialogMenu = new SoftKeyMenu();
            dialog.DialogMenu.AddPanel("MainPanel");
            dialog.DialogMenu.AddButton("MainPanel", Button("btnReturn", true));
            return dialog;
        }

        public static MultiButton MenuButton(PaneBaseControl pane, string name)
        {
            // Looks in the current panel only, so callers must ask while the wanted panel is
            // current.
            return (MultiButton)pane.ApplicationMenu.CurrentPanel.GetControl(name);
        }

        public static List<UIMode> RecordModes()
        {
            List<UIMode> modes = new List<UIMode>();
            // From here on, each mode the handler notifies is appended to the returned list.
            SharedModuleManager.UIModeHandler.ModeNotified += modes.Add;
            return modes;
        }
    }
}
