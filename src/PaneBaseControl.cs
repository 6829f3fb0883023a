/*
 * Base pane control that hosts application content inside a black panel framed by four 4-pixel
 * border strips, and lays dialogs over that content. Dialogs are registered by key and opened onto
 * a stack. Opening the first dialog saves the soft-key panel name and UI mode, removes the pane
 * panel and maximizes the pane. Closing the last dialog reverses those steps. Hardkey, zoom, pan,
 * tick and cross input goes to the top dialog when one is open, and otherwise to the application
 * menu, the focus manager or the canvas. The built-in message, report and message-grid dialogs are
 * built lazily and answer through a response delegate.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Torrimex.Toolkit.ExceptionManagement;
using Torrimex.Toolkit.LanguageTranslation;
using Torrimex.Navsuite.UI;
using Torrimex.Navsuite.Common;
using Torrimex.Navsuite.Common.UI;
using Torrimex.Navsuite.SharedLocalModules;
using Torrimex.Navsuite.UICanvas;

using Torrimex.Navsuite.Geo;

using System.Collections;
using System.Collections.Specialized;
using Torrimex.Navsuite.Common.Enumerations;
using System.Collections.Generic;
using System.Drawing.Drawing2D;

namespace Torrimex.Navsuite.Applications.Common
{
    public partial class PaneBaseControl : UserControl, IHasFocusManager, IDialogManager
    {
        /// <summary>
        /// Dialogs that are open now, with the newest on top. TopDialog, HasOpenDialogs and every
        /// input-routing method read this stack. A count of zero is what marks the first-open and
        /// last-close transitions in OpenDialog and CloseDialog.
        /// </summary>
        private Stack<NavDialog> _PaneDialogStack = new Stack<NavDialog>();
        private NavLabel _lblTitle = new NavLabel();
        /// <summary>
        /// Holds pnlPane's Visible and Enabled values from the moment Available goes false. Going
        /// true restores them, so the pane returns to its earlier state instead of being forced
        /// visible.
        /// </summary>
        private bool _SavedPnlPaneVisible = true;
        private bool _SavedPnlPaneEnabled = true;
        // Message Dialog 
        private SoftKeyMenu _ReportMenu = new SoftKeyMenu();
        /// <summary>
        /// Each built-in dialog's soft-key menu is configured exactly once, by the matching Setup
        /// method, which then creates the dialog that uses it.
        /// </summary>
        private SoftKeyMenu _MessageGridMenu = new SoftKeyMenu();
        private SoftKeyMenu _MessageMenu = new SoftKeyMenu();

        #region Locals
        /// <summary>
        ///Handle on the actual controller this panel represents.
        /// </summary>        
        private static MultiButton _ControlButton;
        /// <summary>
        /// Static, so it is shared by every pane. It holds whatever the last pane that opened or
        /// closed a dialog reported about its own stack.
        /// </summary>
        private static bool _AnyDialogOpen;

        public bool ControlClicked;

        private ControllerBase _Controller;
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Lines painted centred on the control while Available is false. A null or empty array
        /// paints nothing.
        /// </summary>
        private string[] _Notices;
        private NavGenericDialog _DialogReport;
        private MultiButton _btnReportReturn;
        private NavScrollingGridDialog _DialogMessageGrid;
        private MultiButton _btnMessageGridReturn;
        private NavMessageDialog _DialogMessage;
        private MultiButton _btnOK;
        private MultiButton _btnCancel;
        private bool _Available = true;
        private MultiButton _btnReturn;

        /// <summary>
        /// The four border strips. Available moves them between this control and pnlPane as one
        /// group.
        /// </summary>
        private Control[] _ControlsToShowWhenDisabled;
        private bool _Disposed = false;
        /// <summary>
        /// Set from outside. PreparePaneLayout copies it into _PaneWasMaximized so
        /// RestorePaneLayout knows whether to minimize again.
        /// </summary>
        private bool _PaneIsMaximized;
        protected bool _PaneWasMaximized;
        /// <summary>
        /// Snapshot taken by PreparePaneLayout so RestorePaneLayout can put the instrument bar back
        /// as it was before the first dialog opened.
        /// </summary>
        private bool _InstrumentBarWasVisible;
        private Point _DialogLocation = Point.Empty;
        /// <summary>
        /// Registered dialogs keyed by their Key. It stays null until the first RegisterDialog
        /// call.
        /// </summary>
        private HybridDictionary _Dialogs;
        /// <summary>
        /// Content area inside the 4-pixel borders, and below the title when the title is shown.
        /// ResizeControls recalculates it. The built-in dialog menus are placed at its right edge
        /// when they are first set up.
        /// </summary>
        private Rectangle _availableRegion = Rectangle.Empty;

        private bool _PaneIsInCache;
        private bool _BorderVisible;
        private int _PanePosition;
        private bool _HookedUpToEvents;

        protected HelpProvider _HelpProvider;
        protected ApplicationType _ApplicationType;
        protected NavsuitePanel pnlPane;
        protected BasicPanel pnlBorderLeft;
        protected BasicPanel pnlBorderRight;
        protected BasicPanel pnlBorderTop;
        protected BasicPanel pnlBorderBottom;
        public NavsuitePanel pnlMenus;
        protected FocusManager _PaneFocusManager;
        protected SoftKeyMenu _ApplicationMenu;
        protected IAppContentControl _ContentControl;
        protected Theme _currentTheme;
        private bool _ShowTitle = false;

        private string _PaneSubSubType;
        private string _PaneSubType;
        /// <summary>
        /// Candidate notice fonts, largest first, created on the first CreateFont call and reused
        /// afterwards.
        /// </summary>
        private Font[] _NoticeFonts;
        private string _PaneName;
        /// <summary>
        /// Result of the focus manager's last move in FocusTransfer. It is null when nothing took
        /// focus.
        /// </summary>
        private IFocusable _PaneLastFocus;
        protected bool _isInstrumentsBar = false;
        /// <summary>
        /// Read from the theme in RefreshTheme. RefreshBorders uses the active colour when
        /// BorderVisible is true and the inactive colour otherwise.
        /// </summary>
        private Color _ActiveBorderColor;
        private Color _InactiveBorderColor;
        /// <summary>
        /// UI mode and soft-key panel name saved when the first dialog opens, and put back when the
        /// last one closes. Nested dialogs do not overwrite them.
        /// </summary>
        private UIMode _SavedUIMode;
        private string _SavedSoftKeyPanelName;

        #endregion Locals

        /// <summary>
        /// Code access security demand: only callers whose assembly has the strong-name identity
        /// carrying this public key may construct the pane.
        /// </summary>
        [System.Security.Permissions.StrongNameIdentityPermission(System.Security.Permissions.SecurityAction.Demand, PublicKey = "00240000048000009400000006020000002400005253413100040000010001006F1F6A263BACCEBA23AA9400DDE9354FE7779BF2CB7B79813971BCD9A66FB23692ACA9BC3786937DBF9FAC296E6C407C4EB3B71DFD8703A10311512639EF1A18B557EC1D8E2984EDA208E4C0D41B8D779552CB4795B0958EDECE2F0969A297CA6DCEA5D1A3DB09FB9CCB0D044BBDA1654CCFFDEBF8EF5A0E0DDB57885F4394C0")]
        public PaneBaseControl()
        {
            // Must run first, because the lines below hook events on, and add controls to, panels
            // that InitializeComponent creates.
            InitializeComponent();
            this.pnlBorderLeft.MouseEnter += new EventHandler(this.BorderMouseEnter);
            this.pnlBorderRight.MouseEnter += new EventHandler(this.BorderMouseEnter);
            this.pnlBorderTop.MouseEnter += new EventHandler(this.BorderMouseEnter);
            this.pnlBorderBottom.MouseEnter += new EventHandler(this.BorderMouseEnter);
            // Grouping the borders lets Available re-parent all four at once. A WinForms control
            // has a single parent, so adding it to another collection detaches it from the old
            // one.
            this._ControlsToShowWhenDisabled = new Control[] { this.pnlBorderBottom, this.pnlBorderLeft, this.pnlBorderRight, this.pnlBorderTop };
            this._lblTitle.Visible = false;
            // The title label starts hidden inside pnlPane. ShowTitle reveals it and
            // ResizeControls sizes it.
            this.pnlPane.Controls.Add(this._lblTitle);
            // Each pane owns its own focus manager. The 2D policy here holds only until the first
            // SetFocusableControls call replaces it.
            _PaneFocusManager = new FocusManager();
            _PaneFocusManager.SetPolicy(new FocusPolicy2D());
        }

        public IAppContentControl ContentControl
        {
            get { return _ContentControl; }
            set { _ContentControl = value; }
        }

        private void BorderMouseEnter(object sender, System.EventArgs e)
        {
            // Forwards every border strip's MouseEnter to one overridable hook. The base hook does
            // nothing.
            MouseEnteredBorder();
        }

        protected virtual void MouseEnteredBorder()
        {
        }
        
        #region Properties
        public static void SetControlButton(MultiButton btn)
        {
            // Static, so a single button serves all panes. PreparePaneLayout puts it in the
            // SelectedDown state whenever a pane opens its first dialog.
            _ControlButton = btn;
        }

        public static bool AnyDialogOpen
        {
            get { return _AnyDialogOpen; }
            private set { _AnyDialogOpen = value; }
        }

        public virtual bool DVDAutoPlay
        {
            get { return false; }
            set { }
        }

        public Control GetControl(string name)
        {
            // Searches open dialogs first, newest to oldest, because Stack.ToArray returns items
            // in pop order. The first match wins. If no dialog has the name, the current panel of
            // the application menu is searched.
            if (HasOpenDialogs)
            {
                NavDialog[] arDialogs = _PaneDialogStack.ToArray();
                for (int ctr = 0 ; ctr < arDialogs.Length ; ctr++)
                {
                    Control ctlFound = arDialogs[ctr].GetControl(name);
                    if (ctlFound != null)
                        return ctlFound;
                }
            }
            return _ApplicationMenu.CurrentPanel.GetControl(name);
        }

        public bool HasOpenDialogs
        {
            get { return _PaneDialogStack.Count > 0; }
        }

        protected internal IFocusable PaneLastFocus
        {
            get { return this._PaneLastFocus; }
            set { this._PaneLastFocus = value; }
        }

        public NavDialog TopDialog
        {
            get
            {
                // Returns null when the stack is empty, so callers can test it instead of
                // HasOpenDialogs.
                if (!HasOpenDialogs)
                    return null;
                return _PaneDialogStack.Peek();
            }
        }

        protected virtual void SetFocusableControls()
        {
            // With a dialog open, focus is confined to the top dialog's controls and that dialog's
            // own policy. Otherwise a vertical 1D policy over the application menu alone is used.
            // Stack changes call this afterwards so focus does not stay on a dialog that has been
            // taken off screen.
            if (HasOpenDialogs)
            {
                _PaneFocusManager.SetFocusableControls(false, TopDialog.GetFocusableControls());
                _PaneFocusManager.SetPolicy(TopDialog.GetFocusPolicy());
                TopDialog.InitFocus(_PaneFocusManager);
            }
            else
            {
                _PaneFocusManager.SetPolicy(new FocusPolicy1DVertical());
                _PaneFocusManager.SetFocusableControls(true, new Object[] { _ApplicationMenu });
                _ApplicationMenu.InitFocus();
            }
        }

        public string PaneName
        {
            get { return this._PaneName; }
            set { this._PaneName = value; }
        }

        public void Dispose()
        {
            // The flag makes a second call return at once, so Dispose(bool) and SuppressFinalize
            // run only once through this path.
            if (this._Disposed)
                return;
            this._Disposed = true;
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        public virtual bool CacheThisPane
        {
            // The base pane always asks to be cached. Derived panes override this to opt out.
            get { return true; }
        }

        public bool Available
        {
            get { return this._Available; }
            set
            {
                // Assigning the current value does nothing, so the saved pnlPane states are not
                // overwritten by a repeated false.
                if (value == this._Available)
                    return;
                this._Available = value;
                if (!this._Available)
                {
                    // Layout is suspended on both the control and pnlPane so the re-parenting and
                    // visibility changes are laid out in one pass.
                    this.SuspendLayout();
                    this.pnlPane.SuspendLayout();
                    // Moves the borders out of the soon-hidden pnlPane onto the control itself, so
                    // a disabled pane still shows its frame around the painted notices.
                    this.Controls.AddRange(this._ControlsToShowWhenDisabled);
                    this._SavedPnlPaneEnabled = this.pnlPane.Enabled;
                    this._SavedPnlPaneVisible = this.pnlPane.Visible;
                    this.pnlPane.Enabled = false;
                    this.pnlPane.Visible = false;
                    this.pnlPane.ResumeLayout();
                    if (this.ApplicationMenu != null)
                        this.ApplicationMenu.Available = false;
                    this.ResumeLayout();
                }
                else
                {
                    this.SuspendLayout();
                    this.pnlPane.SuspendLayout();
                    // Moves the borders back into pnlPane before pnlPane's saved Enabled and
                    // Visible values are restored.
                    pnlPane.Controls.AddRange(this._ControlsToShowWhenDisabled);
                    this.pnlPane.Enabled = this._SavedPnlPaneEnabled;
                    this.pnlPane.Visible = this._SavedPnlPaneVisible;
                    this.pnlPane.ResumeLayout();
                    if (this.ApplicationMenu != null)
                        this.ApplicationMenu.Available = true;
                    this.ResumeLayout();
                }
            }
        }

        /// <summary>
        /// All the panes can show notice text messages when disabled; this is just 
        /// convenient as it is located here, but it will probably be more useful
        /// in the AppBaseControl region.
        /// </summary>
        public string[] Notices
        {
            get { return this._Notices; }
            set
            {
                // Compares references, not contents. A new array with the same text still
                // repaints, but changing items in the current array and assigning it again does
                // not.
                if (this._Notices == value)
                    return;
                this._Notices = value;
                this.Invalidate();
            }
        }

        #endregion Properties

        #region Methods

        #region Full Screen Handling
        /// <summary>
        /// Informs the caller if a pane is currently in full screen mode or not
        /// </summary>
        /// <returns>A boolean value indicating the full screen state</returns>
        public virtual bool IsFullScreen()
        {
            return false;
        }

        /// <summary>
        /// Used to revert the pane from full screen mode.  This may required 
        /// posting an event to the EventMediator as panes that the are in full 
        /// screen also capture ExecuteCommandEvents (e.g. NavCentre), but are 
        /// not the target of the ExectuteCommandEvent issued when SK_LOWER is 
        /// pressed, so they cannot return from full screen mode.
        /// </summary>
        public virtual void ReturnFromFullScreen()
        {
        }
        #endregion

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            // Painting happens only when the pane is unavailable, has at least one notice and has
            // a non-zero size. Otherwise only the base paint runs.
            if (!this.Available)
            {
                if (this._Notices == null || this._Notices.Length == 0)
                    return;
                if (this.Width == 0 || this.Height == 0)
                    return;
                Graphics g = e.Graphics;
                // Vertical gradient from light gray at the top to gray at the bottom, filling the
                // whole control behind the notices.
                LinearGradientBrush lgb = new LinearGradientBrush(new Point(0, 0), new Point(0, this.Height), Color.LightGray,
                   Color.Gray);
                g.FillRectangle(lgb, 0, 0, this.Width, this.Height);
                lgb.Dispose();
                Font f;
                // A value of 4 matches the 4-pixel border strips set up in InitializeComponent.
                int borderWidth = 4;
                this.CreateFont(g, "Arial", borderWidth, 5, 5, out f);
                // Line height is measured on the first notice only and used for every line.
                // Centring example: height 200, three lines of 20 px gives y = (200 - 60) / 2 =
                // 70, so lines are drawn at 70, 90 and 110.
                int stringHeight = (int)g.MeasureString(this._Notices[0], f).Height;
                int y = (this.Height - stringHeight * this._Notices.Length) / 2;
                for (int noticeLine = 0; noticeLine < this._Notices.Length; noticeLine++)
                {
                    int stringWidth = XXStringsMeasurement.GetStringWidth(g, this._Notices[noticeLine], f);
                    // Each line is centred on its own width. For example, width 688 with a 300-px
                    // line gives x = 194.
                    int x = (this.Width - stringWidth) / 2;
                    g.DrawString(this._Notices[noticeLine], f, Brushes.Black, x, y);
                    y += stringHeight;
                }
            }
        }

        /// <summary>
        /// Picks the first cached font in which every non-empty line fits the inner width and all
        /// lines together fit the inner height. Each dimension loses twice the sum of border and
        /// buffer. Example: 688x563 gives 688 - 2*(4+5) = 670 wide and 563 - 18 = 545 high. If no
        /// font fits, the loop ends on the last, smallest font. The font list is built once from
        /// the first family passed in.
        /// </summary>
        private void CreateFont(Graphics g, String fontFamily, int borderWidth, int horizontalBuffer, int verticalBuffer, out Font font)
        {
            font = null;
            int width = this.Width - (2 * (borderWidth + horizontalBuffer));
            int height = this.Height - (2 * (borderWidth + verticalBuffer));
            if (this._NoticeFonts == null)
            {
                this._NoticeFonts = new Font[]{new Font(fontFamily, 18, 
				       FontStyle.Bold), new Font(fontFamily, 15, FontStyle.Bold),
				   	   new Font(fontFamily, 9, FontStyle.Bold), 
				       font = new Font(fontFamily, 8)};
            }

            foreach (Font f in this._NoticeFonts)
            {
                font = f;
                int stringHeight = (int)g.MeasureString(this._Notices[0], font).Height;
                bool sizeOk = true;

                for (int ctrLine = 0; ctrLine < this._Notices.Length; ctrLine++)
                {
                    String crtLine = this._Notices[ctrLine];
                    // Null or blank lines are skipped in the width test but still count towards
                    // the total height.
                    if (crtLine == null || crtLine == "")
                        continue;
                    int stringWidth = XXStringsMeasurement.GetStringWidth(g, crtLine, font);
                    if (stringWidth >= width)
                        sizeOk = false;
                }
                // Both conditions are needed. A font that fits every line's width but makes the
                // block too tall moves on to the next, smaller font.
                if (sizeOk && stringHeight * this._Notices.Length < height)
                    break;
            }
        }

        public NavsuitePanel ControlPanelContainer
        {
            get { return this.pnlMenus; }
        }

        public Theme CurrentTheme
        {
            get
            {
                return _currentTheme;
            }
            set
            {
                // A null theme is only stored. A non-null theme goes to the application menu
                // first, and then RefreshTheme applies it to the pane, its dialogs and its
                // buttons.
                _currentTheme = value;
                if (_currentTheme != null)
                {
                    if ( ApplicationMenu != null)
                    {
                        this.ApplicationMenu.CurrentTheme = this._currentTheme;
                    }
                    RefreshTheme();
                }
            }
        }

        public string PaneSubType
        {
            get { return _PaneSubType; }
            set { _PaneSubType = value; }
        }

        public string PaneSubSubType
        {
            get { return _PaneSubSubType; }
            set { _PaneSubSubType = value; }
        }

        public Rectangle AvailableRegion
        {
            // Rectangle is a struct, so callers get a copy and cannot change the pane's region
            // through it.
            get { return this._availableRegion; }
        }

        /// <summary>
        /// Controls the area that will be considered as available to the derived panes.
        /// </summary>
        public new Size Size
        {
            get { return base.Size; }
            set
            {
                // This check applies only when Size is set through a PaneBaseControl reference,
                // because "new" hides rather than overrides Control.Size. A zero width or height
                // is published and ignored, so the old size stays.
                if (value.Width == 0 || value.Height == 0)
                {
                    try
                    {
                        // Throwing and catching at once produces a populated exception for
                        // ExceptionManager. The caller never sees it.
                        throw new Exception("Size set to an invalid value: " + value);
                    }
                    catch (Exception ex)
                    {
                        ExceptionManager.Publish(ex);
                    }
                }
                else
                {
                    base.Size = value;
                }
            }
        }

        public string PageTitle
        {
            get
            {
                return _lblTitle.Text;
            }
            set
            {
                _lblTitle.Text = value;
            }
        }

        public bool ShowTitle
        {
            get
            {
                return _ShowTitle;
            }
            set
            {
                // The label and the flag are set together, and OnResize(null) makes ResizeControls
                // recompute the available region and title size straight away.
                _lblTitle.Visible = value;
                _ShowTitle = value;
                this.OnResize(null);
            }
        }

        /// <summary>
        /// Sent when the the mark plot button is pressed.
        /// </summary>
        virtual public void ShowBoat()
        {
        }

        public virtual void NotifyEventMark()
        {
        }

        public virtual void NotifyMOB()
        {
        }

        public virtual void NotifyDisplay()
        {
        }

        public virtual void NotifyAlarms()
        {
        }

        public virtual void HandleWindowsMessage(ref Message message)
        {
        }

        public virtual bool ZoomEvent(Keys keyCode)
        {
            // With a dialog open, only the top dialog decides. Otherwise the control tree is
            // walked until the first control with an open editor takes the key. The return value
            // says whether the key was consumed.
            if (HasOpenDialogs)
            {
                return TopDialog.HandleZoomButton(keyCode);
            }
            else
            {
                bool bEditingTextBox = false;
                // The loop stops at the first top-level control whose subtree reports an open
                // editor, so only one editor receives the key.
                for (int nCtrl = 0; !bEditingTextBox && nCtrl < this.Controls.Count; nCtrl++)
                {
                    // if control or any subcontrols have an open editor (ie a list when a textbox is displayed), then pass key on to the subcontrol first )
                    bEditingTextBox = RecurseControlsZoomEvent(this.Controls[nCtrl], keyCode);
                }
                return bEditingTextBox;
            }
        }

        /// <summary>Recurses controls to see if one has an open editor </summary>
        /// <param name="control2Recurse">ref of control to recurse</param>
        /// <param name="keyCode">key code to send if there is an open editor</param>
        /// <returns> true if a control has an open editor </returns>
        private bool RecurseControlsZoomEvent(Control control2Recurse, Keys keyCode)
        {
            // Pass in starting control 
            // Premise of algorithm is that at the last point of recursion (ie above if entered), 
            // the sub (or leaf) control will be checked and returned 
            int nSubCtrl = 0;
            // Depth-first: children are checked before the control itself, so the innermost open
            // editor handles the key and its containers are not asked.
            bool bEditing = false;
            while (!bEditing && nSubCtrl < control2Recurse.Controls.Count)
            {
                bEditing = this.RecurseControlsZoomEvent(control2Recurse.Controls[nSubCtrl], keyCode);
                nSubCtrl++;
            }
            // If no sub controls are editing a list, check incoming control (this can be the sub most control) 
            if (!bEditing)
            {
                // This is an exact type match, so subclasses of NavImageSelectBox are not caught
                // here. The text-box branch uses "is", so classes derived from NavTextBoxBase are.
                if (control2Recurse.GetType() == typeof(NavImageSelectBox))
                {
                    NavImageSelectBox imageBox = (NavImageSelectBox)control2Recurse;
                    if (imageBox.HasOpenEditor)
                    {
                        bEditing = true;
                        imageBox.HandleZoomKeys(keyCode);
                    }
                }
                else if (control2Recurse is NavTextBoxBase)
                {
                    NavTextBoxBase tb = (NavTextBoxBase)control2Recurse;
                    if (tb.HasOpenEditor)
                    {
                        bEditing = true;
                        tb.HandleZoomKeys(keyCode);
                    }
                }
            }
            return bEditing;
        }

        public virtual void SetMute(bool muteOn)
        {
        }
        #endregion Methods

        #region helper overridables

        public bool HookedUpToEvents
        {
            get { return this._HookedUpToEvents; }
            set { this._HookedUpToEvents = value; }
        }

        public ApplicationType ApplicationType
        {
            get { return _ApplicationType; }
            set { _ApplicationType = value; }
        }

        public int PanePosition
        {
            get { return _PanePosition; }
            set { _PanePosition = value; }
        }
        public bool PaneIsMaximized
        {
            get { return _PaneIsMaximized; }
            set { _PaneIsMaximized = value; }
        }
        public virtual bool BorderVisible
        {
            get { return _BorderVisible; }
            set
            {
                // Recolouring runs only on a real change. ActivatePane and DeactivatePane toggle
                // this to mark the active pane.
                if (_BorderVisible != value)
                {
                    _BorderVisible = value;
                    this.RefreshBorders();
                }

            }
        }
        public bool PaneIsInCache
        {
            get { return _PaneIsInCache; }
            set { _PaneIsInCache = value; }
        }

        public SoftKeyMenu ApplicationMenu
        {
            get { return this._ApplicationMenu; }
            set
            {
                // The value must be non-null, because the setter makes this pane the menu's focus
                // manager provider straight away.
                this._ApplicationMenu = value;
                this._ApplicationMenu.FocusManagerProvider = this;
            }
        }

        public Point DialogLocation
        {
            get { return this._DialogLocation; }
            set { this._DialogLocation = value; }
        }
        #endregion helper overridables

        #region Controller Reference
        public ControllerBase Controller
        {
            get { return this._Controller; }
            set { this._Controller = value; }
        }
        #endregion

        #region Protected methods

        protected override void Dispose(bool disposing)
        {
            // Disposes the designer container only on an explicit dispose, and then lets the base
            // release the control's handles.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion Protected methods

        #region Dialog Management

		/// <summary>
		/// Designer-style layout. pnlPane fills the control and holds four 4-pixel gray strips
		/// docked left, bottom, top and right, plus a hidden pnlMenus. Docking order follows the
		/// order in which controls are added, so reordering these Adds changes which strips span
		/// the corners.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            this._HelpProvider = new System.Windows.Forms.HelpProvider();
            this.pnlPane = new Torrimex.Navsuite.Common.UI.NavsuitePanel();
            this.pnlBorderLeft = new Torrimex.Navsuite.Common.UI.BasicPanel();
            this.pnlBorderBottom = new Torrimex.Navsuite.Common.UI.BasicPanel();
            this.pnlBorderTop = new Torrimex.Navsuite.Common.UI.BasicPanel();
            this.pnlBorderRight = new Torrimex.Navsuite.Common.UI.BasicPanel();
            this.pnlMenus = new Torrimex.Navsuite.Common.UI.NavsuitePanel();
            this.pnlPane.SuspendLayout();
            this.SuspendLayout();
            // 
            // _HelpProvider
            // 
            this._HelpProvider.HelpNamespace = "Help\\NavSuite User Guide.chm";
            // 
            // pnlPane
            // 
            this.pnlPane.BackColor = System.Drawing.Color.Black;
            this.pnlPane.Controls.Add(this.pnlBorderLeft);
            this.pnlPane.Controls.Add(this.pnlBorderBottom);
            this.pnlPane.Controls.Add(this.pnlBorderTop);
            this.pnlPane.Controls.Add(this.pnlBorderRight);
            this.pnlPane.Controls.Add(this.pnlMenus);
            this.pnlPane.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlPane.Location = new System.Drawing.Point(0, 0);
            this.pnlPane.Name = "pnlPane";
            this._HelpProvider.SetShowHelp(this.pnlPane, false);
            this.pnlPane.Size = new System.Drawing.Size(688, 563);
            this.pnlPane.TabIndex = 7;
            // 
            // pnlBorderLeft
            // 
            this.pnlBorderLeft.BackColor = System.Drawing.Color.Gray;
            this.pnlBorderLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.pnlBorderLeft.Location = new System.Drawing.Point(0, 4);
            this.pnlBorderLeft.Name = "pnlBorderLeft";
            this.pnlBorderLeft.Size = new System.Drawing.Size(4, 555);
            this.pnlBorderLeft.TabIndex = 6;
            // 
            // pnlBorderBottom
            // 
            this.pnlBorderBottom.BackColor = System.Drawing.Color.Gray;
            this.pnlBorderBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlBorderBottom.Location = new System.Drawing.Point(0, 559);
            this.pnlBorderBottom.Name = "pnlBorderBottom";
            this.pnlBorderBottom.Size = new System.Drawing.Size(684, 4);
            this.pnlBorderBottom.TabIndex = 9;
            // 
            // pnlBorderTop
            // 
            this.pnlBorderTop.BackColor = System.Drawing.Color.Gray;
            this.pnlBorderTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlBorderTop.Location = new System.Drawing.Point(0, 0);
            this.pnlBorderTop.Name = "pnlBorderTop";
            this.pnlBorderTop.Size = new System.Drawing.Size(684, 4);
            this.pnlBorderTop.TabIndex = 8;
            // 
            // pnlBorderRight
            // 
            this.pnlBorderRight.BackColor = System.Drawing.Color.Gray;
            this.pnlBorderRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.pnlBorderRight.Location = new System.Drawing.Point(684, 0);
            this.pnlBorderRight.Name = "pnlBorderRight";
            this.pnlBorderRight.Size = new System.Drawing.Size(4, 563);
            this.pnlBorderRight.TabIndex = 7;
            // 
            // pnlMenus
            // 
            this.pnlMenus.BackColor = System.Drawing.Color.Black;
            this.pnlMenus.Location = new System.Drawing.Point(37, 8);
            this.pnlMenus.Name = "pnlMenus";
            this._HelpProvider.SetShowHelp(this.pnlMenus, false);
            this.pnlMenus.Size = new System.Drawing.Size(112, 600);
            this.pnlMenus.TabIndex = 5;
            this.pnlMenus.Visible = false;
            // 
            // PaneBaseForm
            // 
            this.BackColor = System.Drawing.Color.Black;
            this.ClientSize = new System.Drawing.Size(688, 563);
            this.Controls.Add(this.pnlPane);
            this.Name = "PaneBaseForm";
            this._HelpProvider.SetShowHelp(this, false);
            this.pnlPane.ResumeLayout(false);
            this.ResumeLayout(false);

		}
        #region Message Dialog Controls and Handlers
        private void SetupMessageDialog()
        {
            // Runs once, while the dialog does not exist yet. It does nothing when _MessageMenu is
            // null, as it is after Cleanup. The theme must already be set, because its sizes and
            // dimensions are read below.
            if (_DialogMessage != null || _MessageMenu == null)
                return;
            _MessageMenu.KeyDefaultButtonFontMain = "BtnTextFontMainDefault";
            _MessageMenu.KeyDefaultButtonFontValue = "BtnTextFontValueDefault";
            _MessageMenu.KeyDefaultButtonTextColorActive = "BtnTextColorDefaultActive";
            _MessageMenu.KeyDefaultButtonTextColorInactive = "BtnTextColorDefaultInactive";
            _MessageMenu.KeyDefaultAdditionalTextColorActive = "BtnAddTextColorDefaultActive";
            _MessageMenu.KeyDefaultButtonNormalBackgroundImage = "RightMenuBtnDefaultActiveUp";
            _MessageMenu.KeyDefaultButtonMouseDownBackgroundImage = "RightMenuBtnDefaultActiveDown";
            _MessageMenu.KeyDefaultButtonMouseHoverBackgroundImage = "RightMenuBtnDefaultSelected";
            _MessageMenu.KeyDefaultPanelBackgroundImage = "RightMenuBkg";

            this._MessageMenu.BackColor = System.Drawing.Color.Black;
            this._MessageMenu.MenuOrientation = Torrimex.Navsuite.Common.UI.MenuOrientation.Vertical;
            this._MessageMenu.MenuSpacer = this._currentTheme.GetDimension(ThemeDimension.MainBorderWidth);
            // The menu is placed at the right edge of the available region as it stands at first
            // setup. Later resizes do not move it here.
            this._MessageMenu.Location = new System.Drawing.Point(this._availableRegion.Right, 0);
            this._MessageMenu.MenuLocation = new System.Drawing.Point(0, 0);
            this._MessageMenu.Size = _currentTheme.GetSize(ThemeSize.ReportMessageMenu);
            this._MessageMenu.ButtonSize = _currentTheme.GetSize(ThemeSize.MenuButton);
            this._MessageMenu.ButtonSpacing = this._currentTheme.GetDimension(ThemeDimension.MenuButtonSpacing);
            this._MessageMenu.Name = "_skmRight";
            this._MessageMenu.Visible = true;
            // Menu area and control size are kept equal, both taken from the theme's
            // report-message size.
            this._MessageMenu.MenuSize = this._MessageMenu.Size;

            this._btnOK = new MultiButton();
            this._btnOK.KeyNormalBackgroundImage = "RightMenuBtnDefaultActiveUp";
            this._btnOK.KeyMouseDownBackgroundImage = "RightMenuBtnDefaultActiveDown";
            this._btnOK.KeyMouseHoverBackgroundImage = "RightMenuBtnDefaultSelected";
            this._btnOK.KeyTextColorEnabled = "BtnTextColorDefaultActive";
            this._btnOK.KeyTextColorDisabled = "BtnTextColorDefaultInactive";
            this._btnOK.KeyFontMain = "BtnTextFontMainDefault";
            this._btnOK.Name = "btnOK";
            this._btnOK.DomainData = "";
            this._btnOK.Visible = true;
            this._btnOK.State = Torrimex.Navsuite.Common.UI.ButtonState.Up;
            this._btnOK.StateChanged += new Torrimex.Navsuite.Common.UI.MultiChangedEventHandler(this.OnOkClick);
            // Marks OK as a direct-OK button, so ExecuteDirectOK can trigger it from the tick key
            // when it can take focus.
            this._btnOK.IsDirectOK = true;

            this._btnCancel = new MultiButton();
            this._btnCancel.KeyNormalBackgroundImage = "RightMenuBtnDefaultActiveUp";
            this._btnCancel.KeyMouseDownBackgroundImage = "RightMenuBtnDefaultActiveDown";
            this._btnCancel.KeyMouseHoverBackgroundImage = "RightMenuBtnDefaultSelected";
            this._btnCancel.KeyTextColorEnabled = "BtnTextColorDefaultActive";
            this._btnCancel.KeyTextColorDisabled = "BtnTextColorDefaultInactive";
            this._btnCancel.KeyFontMain = "BtnTextFontMainDefault";
            this._btnCancel.Name = "btnCancel";
            this._btnCancel.DomainData = "";
            this._btnCancel.Visible = true;
            // Both Cancel and Return are flagged as return buttons.
            this._btnCancel.IsReturn = true;
            this._btnCancel.StateChanged += new Torrimex.Navsuite.Common.UI.MultiChangedEventHandler(this.OnCancelClick);

            this._btnReturn = new MultiButton();
            this._btnReturn.KeyNormalBackgroundImage = "RightMenuBtnDefaultActiveUp";
            this._btnReturn.KeyMouseDownBackgroundImage = "RightMenuBtnDefaultActiveDown";
            this._btnReturn.KeyMouseHoverBackgroundImage = "RightMenuBtnDefaultSelected";
            this._btnReturn.KeyTextColorEnabled = "BtnTextColorDefaultActive";
            this._btnReturn.KeyTextColorDisabled = "BtnTextColorDefaultInactive";
            this._btnReturn.KeyFontMain = "BtnTextFontMainDefault";
            this._btnReturn.Name = "btnReturn";
            this._btnReturn.Text = LT.Get("Return");
            this._btnReturn.DomainData = "";
            this._btnReturn.Visible = true;
            this._btnReturn.IsReturn = true;
            this._btnReturn.StateChanged += new Torrimex.Navsuite.Common.UI.MultiChangedEventHandler(this.OnReturnClick);

            // Two panels: MainPanel holds OK and Cancel, and ReturnPanel holds only Return.
            // ShowMessage chooses between them depending on which button texts are given.
            this._MessageMenu.AddPanel("MainPanel");
            this._MessageMenu.AddButton("MainPanel", this._btnOK);
            this._MessageMenu.AddButton("MainPanel", this._btnCancel);
            this._MessageMenu.AddPanel("ReturnPanel");
            this._MessageMenu.AddButton("ReturnPanel", this._btnReturn);

            this._MessageMenu.CurrentTheme = this._currentTheme;
            this._MessageMenu.SetCurrentPanel("MainPanel");

            // Registration gives the dialog this pane as its manager, plus the current theme and
            // cursor, so OpenDialog can later find it by its Key.
            this._DialogMessage = new NavMessageDialog("MessageDialog");
            this._DialogMessage.DialogMenu = this._MessageMenu;
            this.RegisterDialog(this._DialogMessage);
        }

        private void SetupReportDialog()
        {
            // Runs once. The report menu is built like the message menu but uses the theme's
            // report size and a single Return button placed from the theme.
            if (this._DialogReport != null)
                return;
            this._ReportMenu.KeyDefaultButtonFontMain = "BtnTextFontMainDefault";
            this._ReportMenu.KeyDefaultButtonFontValue = "BtnTextFontValueDefault";
            this._ReportMenu.KeyDefaultButtonTextColorActive = "BtnTextColorDefaultActive";
            this._ReportMenu.KeyDefaultButtonTextColorInactive = "BtnTextColorDefaultInactive";
            this._ReportMenu.KeyDefaultAdditionalTextColorActive = "BtnAddTextColorDefaultActive";
            this._ReportMenu.KeyDefaultButtonNormalBackgroundImage = "RightMenuBtnDefaultActiveUp";
            this._ReportMenu.KeyDefaultButtonMouseDownBackgroundImage = "RightMenuBtnDefaultActiveDown";
            this._ReportMenu.KeyDefaultButtonMouseHoverBackgroundImage = "RightMenuBtnDefaultSelected";
            this._ReportMenu.KeyDefaultPanelBackgroundImage = "RightMenuBkg";

            this._ReportMenu.BackColor = System.Drawing.Color.Black;
            this._ReportMenu.MenuOrientation = Torrimex.Navsuite.Common.UI.MenuOrientation.Vertical;
            this._ReportMenu.MenuSpacer = this._currentTheme.GetDimension(ThemeDimension.MainBorderWidth);
            this._ReportMenu.Location = new System.Drawing.Point(this._availableRegion.Right, 0);
            this._ReportMenu.MenuLocation = new System.Drawing.Point(0, 0);
            this._ReportMenu.Size = _currentTheme.GetSize(ThemeSize.Report);
            this._ReportMenu.ButtonSize = _currentTheme.GetSize(ThemeSize.MenuButton);
            this._ReportMenu.ButtonSpacing = this._currentTheme.GetDimension(ThemeDimension.MenuButtonSpacing);
            this._ReportMenu.Name = "_skmRight";
            this._ReportMenu.Visible = true;
            this._ReportMenu.MenuSize = this._ReportMenu.Size;


            this._btnReportReturn = new MultiButton();
            this._btnReportReturn.KeyNormalBackgroundImage = "RightMenuBtnDefaultActiveUp";
            this._btnReportReturn.KeyMouseDownBackgroundImage = "RightMenuBtnDefaultActiveDown";
            this._btnReportReturn.KeyMouseHoverBackgroundImage = "RightMenuBtnDefaultSelected";
            this._btnReportReturn.KeyTextColorEnabled = "BtnTextColorDefaultActive";
            this._btnReportReturn.KeyTextColorDisabled = "BtnTextColorDefaultInactive";
            this._btnReportReturn.KeyFontMain = "BtnTextFontMainDefault";
            this._btnReportReturn.Name = "btnReturn";
            this._btnReportReturn.Text = LT.Get("Return");
            this._btnReportReturn.DomainData = "";
            this._btnReportReturn.Visible = true;
            this._btnReportReturn.IsReturn = true;
            this._btnReportReturn.Location = this._currentTheme.GetLocation(ThemeLocation.ButtonReturn);
            this._btnReportReturn.Size = this._currentTheme.GetSize(ThemeSize.MenuButton);
            this._btnReportReturn.StateChanged += new Torrimex.Navsuite.Common.UI.MultiChangedEventHandler(this.OnReturnReportClick);
            this._ReportMenu.AddPanel("MainPanel");
            this._ReportMenu.AddButton("MainPanel", this._btnReportReturn);

            this._ReportMenu.CurrentTheme = this._currentTheme;
            this._ReportMenu.SetCurrentPanel("MainPanel");

            this._DialogReport = new NavGenericDialog("ReportDialog");
            PlainTextBrowser browser = new PlainTextBrowser();
            // Reformats the browser's text whenever its size changes, so text laid out for the old
            // width is redone for the new one.
            browser.SizeChanged += new EventHandler(this.PlainTextBrowserSizeChanged);
            this._DialogReport.SetAppControl(browser);
            this._DialogReport.DialogMenu = this._ReportMenu;
            this.RegisterDialog(this._DialogReport);
        }

        private void SetupMessageGridDialog()
        {
            // Runs once. The menu matches the report dialog's, and its Return button simply closes
            // the dialog.
            if (this._DialogMessageGrid != null)
                return;
            this._MessageGridMenu.KeyDefaultButtonFontMain = "BtnTextFontMainDefault";
            this._MessageGridMenu.KeyDefaultButtonFontValue = "BtnTextFontValueDefault";
            this._MessageGridMenu.KeyDefaultButtonTextColorActive = "BtnTextColorDefaultActive";
            this._MessageGridMenu.KeyDefaultButtonTextColorInactive = "BtnTextColorDefaultInactive";
            this._MessageGridMenu.KeyDefaultAdditionalTextColorActive = "BtnAddTextColorDefaultActive";
            this._MessageGridMenu.KeyDefaultButtonNormalBackgroundImage = "RightMenuBtnDefaultActiveUp";
            this._MessageGridMenu.KeyDefaultButtonMouseDownBackgroundImage = "RightMenuBtnDefaultActiveDown";
            this._MessageGridMenu.KeyDefaultButtonMouseHoverBackgroundImage = "RightMenuBtnDefaultSelected";
            this._MessageGridMenu.KeyDefaultPanelBackgroundImage = "RightMenuBkg";

            this._MessageGridMenu.BackColor = System.Drawing.Color.Black;
            this._MessageGridMenu.MenuOrientation = Torrimex.Navsuite.Common.UI.MenuOrientation.Vertical;
            this._MessageGridMenu.MenuSpacer = this._currentTheme.GetDimension(ThemeDimension.MainBorderWidth);
            this._MessageGridMenu.Location = new System.Drawing.Point(this._availableRegion.Right, 0);
            this._MessageGridMenu.MenuLocation = new System.Drawing.Point(0, 0);
            this._MessageGridMenu.Size = this._currentTheme.GetSize(ThemeSize.Report);
            this._MessageGridMenu.ButtonSize = this._currentTheme.GetSize(ThemeSize.MenuButton);
            this._MessageGridMenu.ButtonSpacing = this._currentTheme.GetDimension(ThemeDimension.MenuButtonSpacing);
            this._MessageGridMenu.Name = "_skmRight";
            this._MessageGridMenu.Visible = true;
            this._MessageGridMenu.MenuSize = this._MessageGridMenu.Size;


            this._btnMessageGridReturn = new MultiButton();
            this._btnMessageGridReturn.KeyNormalBackgroundImage = "RightMenuBtnDefaultActiveUp";
            this._btnMessageGridReturn.KeyMouseDownBackgroundImage = "RightMenuBtnDefaultActiveDown";
            this._btnMessageGridReturn.KeyMouseHoverBackgroundImage = "RightMenuBtnDefaultSelected";
            this._btnMessageGridReturn.KeyTextColorEnabled = "BtnTextColorDefaultActive";
            this._btnMessageGridReturn.KeyTextColorDisabled = "BtnTextColorDefaultInactive";
            this._btnMessageGridReturn.KeyFontMain = "BtnTextFontMainDefault";
            this._btnMessageGridReturn.Name = "btnReturn";
            this._btnMessageGridReturn.Text = LT.Get("Return");
            this._btnMessageGridReturn.DomainData = "";
            this._btnMessageGridReturn.Visible = true;
            this._btnMessageGridReturn.IsReturn = true;
            this._btnMessageGridReturn.Location = this._currentTheme.GetLocation(ThemeLocation.ButtonReturn);
            this._btnMessageGridReturn.Size = this._currentTheme.GetSize(ThemeSize.MenuButton);
            this._btnMessageGridReturn.StateChanged += new Torrimex.Navsuite.Common.UI.MultiChangedEventHandler(this.OnReturnMessageGridClick);
            this._MessageGridMenu.AddPanel("MainPanel");
            this._MessageGridMenu.AddButton("MainPanel", this._btnMessageGridReturn);

            this._MessageGridMenu.CurrentTheme = this._currentTheme;
            this._MessageGridMenu.SetCurrentPanel("MainPanel");

            this._DialogMessageGrid = new NavScrollingGridDialog("MessageGridDialog");
            // A default title only. ShowMessageGrid replaces it on every call.
            this._DialogMessageGrid.DialogTitle = "Message Grid";
            this._DialogMessageGrid.DialogMenu = this._MessageGridMenu;
            this.RegisterDialog(this._DialogMessageGrid);
        }

        #endregion Message Dialog
        #endregion Dialog Management
        #region Coding Notes

        #region Virtual Functions

        #region Initialisation
        public void InitialisePane()
        {
            // Public entry point that runs the derived pane's initialisation hook. The base hook
            // does nothing.
            InitialisePaneChild();
        }

        protected virtual void InitialisePaneChild()
        {
        }

        #endregion

        #region Theme Changed
        /// <summary>
        /// Refresh all the controls in the pane that need to change to reflect the new theme
        /// </summary>

        protected virtual void RefreshTheme()
        {
            // Resizing comes first so the available region is current when SetupMessageDialog, on
            // its first run, places the message menu at the region's right edge.
            this.ResizeControls();
            this.SetupMessageDialog();
            if (this._Dialogs != null)
            {
                // Every registered dialog gets the new theme, including the message dialog that
                // SetupMessageDialog may have just registered.
                foreach (NavDialog dlg in this._Dialogs.Values)
                {
                    dlg.CurrentTheme = this._currentTheme;
                }
            }
            // These checks cover the case where SetupMessageDialog returned early without creating
            // the buttons.
            if (this._btnCancel != null)
            {
                this._btnCancel.CurrentTheme = this._currentTheme;
                this._btnCancel.Size = this._currentTheme.GetSize(ThemeSize.MenuButton);
                this._btnCancel.Location = this._currentTheme.GetLocation(ThemeLocation.ButtonReturn);
            }
            if (this._btnOK != null)
            {
                this._btnOK.CurrentTheme = this._currentTheme;
                this._btnOK.Size = this._currentTheme.GetSize(ThemeSize.MenuButton);
                this._btnOK.Location = this._currentTheme.GetLocation(ThemeLocation.ButtonOK);
            }
            if (this._btnReturn != null)
            {
                this._btnReturn.CurrentTheme = this._currentTheme;
                this._btnReturn.Size = this._currentTheme.GetSize(ThemeSize.MenuButton);
                this._btnReturn.Location = this._currentTheme.GetLocation(ThemeLocation.ButtonReturn);
            }
            this._lblTitle.BackColor = this.CurrentTheme.GetColor("PageTitleBackColor");
            this._lblTitle.ForeColor = this.CurrentTheme.GetColor("PageTitleForeColor");
            // A new font object is created on each theme refresh. The font is fixed and does not
            // come from the theme.
            this._lblTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 12.0F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            this._lblTitle.Refresh();

            _ActiveBorderColor = this.CurrentTheme.GetColor("PaneActiveBorderColor");
            _InactiveBorderColor = this.CurrentTheme.GetColor("PaneInactiveBorderColor");
            this.RefreshBorders();
            this.pnlMenus.BackColor = _InactiveBorderColor;
            // The control's own back colour and pnlMenus take the inactive border colour, so any
            // uncovered edge matches an inactive frame.
            this.BackColor = _InactiveBorderColor;
		}
		

		private void RefreshBorders()
		{
			this.SuspendLayout();
			// Picks the active or inactive colour for all four strips. Layout is suspended so the
			// four changes settle together.
			if(_BorderVisible)
			{
				this.pnlBorderBottom.BackColor = this._ActiveBorderColor;
				this.pnlBorderLeft.BackColor = this._ActiveBorderColor;
				this.pnlBorderRight.BackColor = this._ActiveBorderColor;
				this.pnlBorderTop.BackColor = this._ActiveBorderColor;
			}
			else
			{
				this.pnlBorderBottom.BackColor = this._InactiveBorderColor;
				this.pnlBorderLeft.BackColor = this._InactiveBorderColor;
				this.pnlBorderRight.BackColor = this._InactiveBorderColor;
				this.pnlBorderTop.BackColor = this._InactiveBorderColor;
			}
			this.ResumeLayout();
		}

        #endregion Theme Changed

        #region Hardkey Events

        /// <summary>
        /// Called when pan event (rotary or keys)
        /// </summary>
        /// <param name="keyCode"></param>
        /// <returns></returns>
        public virtual bool PanEvent(Keys keyCode)
        {
            // Without an open dialog the pan key is never handled here and false is returned.
            // Derived panes override this to pan their own view.
            return HasOpenDialogs && this.TopDialog.HandlePanButton(keyCode);
        }

        /// <summary>
        /// Called when pan stops
        /// </summary>
        public virtual void PanEventEnd()
        {
            return;
        }

        /// <summary>
        /// Handle the application hardkeys or dispatch to the dialog stack if needed.
        /// Must be overridden in the subclasses if any app keys special functions are required.
        /// </summary>
        /// <param name="keyCode">The forms key code for the button</param>
        public virtual bool AppKey(Keys keyCode)
        {
            // Without a dialog, app keys are reported as not handled. Otherwise the top dialog
            // decides.
            return HasOpenDialogs && TopDialog.HandleAppKeys(keyCode);
        }

        public void FocusTransfer(Keys keyCode)
        {
            // An open dialog takes over focus movement completely, and the pane's menu and mode
            // are left alone.
            if (HasOpenDialogs)
            {
                this.TopDialog.DialogFocusTransfer(keyCode);
                return;
            }
            // When there is nothing on the canvas to control, a focus key switches the UI into
            // Menu mode, unless OP30 is already mapped menu-only or the mode is already Menu.
            if (!this.HasControlShape)
            {
                UIModeHandler uMode = SharedModuleManager.UIModeHandler;
                if (OP30.OP30Mapping != OP30MappingEnum.MENU_ONLY 
                    && uMode.Mode != UIMode.Menu)
                {
                    uMode.SetMenuModeAndNotify();
                }
            }

            FocusRequest fr = FocusManager.ToFocusRequest(keyCode);
            // If the focus manager finds no target, focus falls back to the current panel of the
            // application menu.
            this._PaneLastFocus = this._PaneFocusManager.GoFocus(fr);
            if (this._PaneLastFocus == null)
                this.ApplicationMenu.CurrentPanel.SetFocus();
        }

        public bool HasControlShape
        {
            // The base GetCanvas returns null, so this is false unless a derived pane supplies a
            // canvas that has a control shape.
            get { Canvas canvas = GetCanvas(); return canvas != null && canvas.ControlShape != null; }
        }

        public virtual Canvas GetCanvas()
        {
            return null;
        }
        public void HandleTickKey()
        {
            // A direct-OK button takes priority over everything else, and when one fires the tick
            // key is fully consumed.
            if (!ExecuteDirectOK())
            {
                Canvas canvas = GetCanvas();
                // A canvas click is simulated only for a pane with a canvas, in Pan_Zoom mode,
                // showing the arrow cursor. Otherwise the tick goes to the focused item.
                if (canvas != null && SharedModuleManager.UIModeHandler.Mode == UIMode.Pan_Zoom && CursorManager.Instance.CursorType == Torrimex.Navsuite.UICanvas.CursorType.Arrow)
                {
                    IGlobeContext cxt = canvas.GetContext();
                    GlobePoint cursorPosition = canvas.CursorPosition();
                    // The cursor's geographic position is converted to device pixels through the
                    // canvas context. A left button down and then up is sent at that point to the
                    // view handler, as one click.
                    Point p = cxt.ToDev(cursorPosition);
                    MouseEventArgs mouse = new MouseEventArgs(System.Windows.Forms.MouseButtons.Left, 1, p.X, p.Y, 0);
                    IViewHandler viewHandler = canvas.ViewHandler;
                    if (viewHandler != null)
                    {
                        viewHandler.MouseDown(this, mouse);
                        viewHandler.MouseUp(this, mouse);
                    }
                }
                else
                {
                    IFocusable c = this._PaneFocusManager.GetFocus();
                    if (c != null)
                        c.HandleTickKey();
                }
            }
        }

        public void HandleCrossKey()
        {
            // The cross key goes to the top dialog when one is open.
            if (HasOpenDialogs)
            {
                this.TopDialog.HandleCrossKey();
                return;
            }
            // Panes that show a main menu switch to pane mode. Otherwise the current menu panel
            // handles the key and the current mode is re-announced.
            if (ShowsMainMenu())
            {
                SharedModuleManager.UIModeHandler.SetPaneModeAndNotify();
            }
            else
            {
                this._ApplicationMenu.CurrentPanel.HandleCrossKey();
                SharedModuleManager.UIModeHandler.NotifyMode();
            }
        }

        private bool ExecuteDirectOK()
        {
            // If a message dialog and direct OK option, then execute
            NavMessageDialog msgBox = TopDialog as NavMessageDialog;
            // The "as" cast yields null when no dialog is open or the top one is not a message
            // dialog, and then only the focus manager's controls are checked.
            if (msgBox != null)
            {
                MultiButton btnDirectOK = msgBox.DirectOKButton;
                // A message dialog's direct-OK button fires only while visible. ShowMessage sets
                // it to OK for MainPanel messages and to null for return-only messages.
                if (btnDirectOK != null && btnDirectOK.Visible)
                {
                    btnDirectOK.ActivateButton();
                    return true;
                }
            }

            // Use the last thing with the focus, if a direct ok
            foreach (IFocusable item in _PaneFocusManager.GetFocusableControls())
            {
                MultiButton btn = item as MultiButton;
                if (btn != null && btn.IsDirectOK && btn.CanGetFocus)
                {
                    btn.ActivateButton();
                    return true;
                }
            }
            return false;
        }

        protected virtual bool ShowsMainMenu()
        {
            return false;
        }

        public virtual void ShowTestValuesInputform()
        {
            // The base pane has no test input form and just says so in a message box.
            MessageBox.Show("ShowTestValuesInputform() not overridden in this form.");
        }
        #endregion Hardkey Events

        #region Other Basics

        public virtual void PausePlaybackIfPlaying()
        {
        }

        public virtual void ResumePlaybackIfPaused()
        {
        }

        public virtual void DisplayOrPageButton()
        {
        }
        public virtual void ActivatePane()
        {
            // An active border marks this pane as active. The menu then moves to the one-shot
            // panel set by SetMenuPanel, or to MainPanel, and that request is cleared so it
            // applies once.
            this.BorderVisible = true;
            if (this.ApplicationMenu != null)
            {
                this.ApplicationMenu.SetCurrentPanel(this._MenuPanel ?? "MainPanel");
                this._MenuPanel = null;
            }
            this.SetFocusableControls();
            // Releases any cursor clipping, so the cursor can move freely while this pane is
            // active.
            Cursor.Clip = Rectangle.Empty;
            Canvas canvas = GetCanvas();
            // Only for one product code: the cursor is centred on the canvas if there is one, and
            // the UI mode follows whether the content's menu is visible.
            if (AppSettingsHelper.Product == ProductCode.NAVASSIST1)
            {
                if (canvas != null)
                { 
                    Cursor.Position = canvas.PointToScreen(canvas.GetCanvasCenter());
                }
                SharedModuleManager.UIModeHandler.Mode = _ContentControl.MenuVisible ? UIMode.Menu : UIMode.Pan_Zoom;
                SharedModuleManager.UIModeHandler.NotifyMode();
            }
        }

        public virtual void DeactivatePane()
        {
            // Restores the inactive border colour, and hides the first-person cursor if the cursor
            // manager supports one.
            this.BorderVisible = false;
            if (CursorManager.Instance.HasFeature(CursorFeature.FirstPersonCursor))
                CursorManager.Instance.CursorShowing(false);
        }
        #endregion Other Basics

        /// <summary>
        /// Called from the derived panes constructor to set which
        /// help topic is displayed if F1 is clicked while this panel has the focus
        /// </summary>
        /// <param name="helpTopicName">The name of the help topic.</param>
        protected void SetHelpTopic(string helpTopicName)
        {
            // The F1 keyword is tied to the pane itself. Derived panes call this from their
            // constructors.
            this._HelpProvider.SetHelpKeyword(this, helpTopicName);
        }

        /// <summary>
        /// Notifies the derived panes that the pane size has changed
        /// </summary>
        public virtual void PaneHasResized()
        {
        }
        #endregion

        #region Dialog management
        public void RegisterDialog(NavDialog dialog)
        {
            // The dictionary is created on the first registration. A later dialog with the same
            // Key replaces the earlier entry.
            if (this._Dialogs == null)
                this._Dialogs = new HybridDictionary();
            dialog.DialogManager = this;
            dialog.CurrentTheme = this._currentTheme;
            dialog.Cursor = this.Cursor;
            this._Dialogs[dialog.Key] = dialog;
        }
 
        public NavDialog GetNavDialog(String key)
        {
            if (this._Dialogs == null)
                return null;
            // Returns null for an unknown key, and also before any dialog has been registered.
            return (NavDialog)this._Dialogs[key];
        }


        private void PreparePaneLayout()
        {
            // An instrument-bar pane that is currently active keeps its bar, marks the dialog as
            // an instrument-bar dialog, and records "not maximized", so restoring will minimize
            // again.
            if (_isInstrumentsBar && _BorderVisible == true)
            {
                _InstrumentBarWasVisible = true;
                _ContentControl.InstrumentsBarDialog = true;
                _PaneWasMaximized = false;
            }
            else
            {
                // Any other pane records whether the bar was showing, hides it, and records its
                // own maximized state for RestorePaneLayout.
                _InstrumentBarWasVisible = _ContentControl.InstrumentBarVisible;
                _ContentControl.InstrumentsBarDialog = false;
                _ContentControl.InstrumentBarVisible = false;
                _PaneWasMaximized = this._PaneIsMaximized;
            }
            this._ContentControl.MenuVisible = false;
            if (_ControlButton != null)
                _ControlButton.State = Torrimex.Navsuite.Common.UI.ButtonState.SelectedDown;
            // The content menu is hidden, the shared control button is shown selected, and the
            // active pane is maximized, so the dialog gets the full area.
            this._ContentControl.MaximizeActivePane();
        }

        private void RestorePaneLayout()
        {
            // Puts pnlPane back, which OpenDialog removed when the first dialog opened. It
            // minimizes only if the pane was not maximized before, and restores the instrument
            // bar.
            this.Controls.Add(this.pnlPane);
            this._ContentControl.MenuVisible = true;
            if (!_PaneWasMaximized)
                this._ContentControl.MinimizeActivePane();
            this._ContentControl.InstrumentBarVisible = this._InstrumentBarWasVisible;
        }

        public bool IsDialogOnStack(String key)
        {
            
            // Checks the whole stack, not just the top. Before that, _Dialogs may hold dialogs
            // that are registered but not open.
            foreach (NavDialog nDlg in this._PaneDialogStack)
            {
                if (nDlg.Key == key)
                    return true;
            }

            return false;
        }

        public bool IsDialogOnTop(String key)
        {
            // True only for the dialog that is visible and receiving input.
            if ((_PaneDialogStack.Count > 0) && (_PaneDialogStack.Peek().Key == key))
                return true;

            return false;
        }

        public int OpenDialogCount
        {
            get { return this._PaneDialogStack.Count; }
        }

        private void ShowTopDialog()
        {
            // Returns when the stack is empty, or when the top dialog is already a child, so
            // repeated calls do not re-layout.
            if (this.TopDialog == null)     // This can be the case (Reports and Logs panel)
                return;
            if (this.Controls.Contains(this.TopDialog))
                return;
            this.SuspendLayout();
            this.Controls.Remove(this.pnlPane);
            // Only one dialog is meant to be a child at a time, so the pane panel and every
            // stacked dialog are removed before the new top is added.
            foreach (NavDialog dlg in this._PaneDialogStack)
            {
                this.Controls.Remove(dlg);
            }
            if (!this.HasOpenDialogs)
                PreparePaneLayout();
            NavDialog topDialog = this.TopDialog;
            topDialog.Dock = DockStyle.Fill;
            this.Controls.Add(topDialog);
            topDialog.Visible = true;
            topDialog.DialogMenu.FocusManagerProvider = this;
            // Uses the one-shot panel from SetDialogMenuPanel if set, otherwise MainPanel, and
            // then clears it so it applies to this one showing only.
            topDialog.DialogMenu.SetCurrentPanel(this._DialogMenuPanel ?? "MainPanel");
            this._DialogMenuPanel = null;
            this.ResumeLayout();

            this.PrintStack("After showing " + topDialog.Name);
            this.SetFocusableControls();

            AnyDialogOpen = true;
        }

        public void OpenDialog(String key)
        {
            // The pending panel from SetDialogMenuPanel, or MainPanel, is passed on. The
            // two-argument overload clears the pending value once it is used.
            OpenDialog(key, this._DialogMenuPanel ?? "MainPanel");
        }

        // By default dialogs preserve the view; override if this is not desired
        protected virtual bool MustPreserveView
        {
            // True by default, so OpenDialog asks the content to preserve its view before the
            // first dialog covers it.
            get { return true; }
        }

        /// <summary>
        /// Key of the most recent OpenDialog call. Opening the same key again is ignored until
        /// CloseDialog or CloseSubdialogs clears it. For example, OpenDialog("A") twice opens A
        /// only once.
        /// </summary>
        private string _LastKey = null;
        public void OpenDialog(String key, String skmPanelname)
        {  
            if (_LastKey == key)
            {
                return;
            }
            else
            {
                // The key is recorded before the registration check below, so an unknown key is
                // also ignored on its next attempt.
                _LastKey = key;
            }
            if (this.HasOpenDialogs)
            {
                // Editors in the current top dialog are closed before anything else, even if the
                // requested key turns out to be unregistered.
                this.TopDialog.CloseEditors();
            }
            // _Dialogs must exist, which takes at least one RegisterDialog call. An unknown key
            // returns here with the layout untouched.
            if (!this._Dialogs.Contains(key))
                return;
            this.SuspendLayout();
            // The previous top dialog is removed from the children but stays on the stack, so
            // CloseDialog can show it again.
            if (this.HasOpenDialogs) // Only hide the previous top one - any current dialog will stay in place
            {
                this.Controls.Remove(this.TopDialog);
            }
            else // Hide the pane, this is opening the first dialog
            {
                if (MustPreserveView)
                    this._ContentControl.PreserveView();
                // The soft-key panel name is saved only if none is pending, so CloseDialog
                // restores the panel that was showing before the first dialog opened.
                if (_SavedSoftKeyPanelName == null)
                    _SavedSoftKeyPanelName = this.ApplicationMenu.CurrentPanel.Name;
                this.Controls.Remove(this.pnlPane);
                this.PreparePaneLayout();
            }
            NavDialog dlg = (NavDialog)this._Dialogs[key];
            dlg.CurrentTheme = this.CurrentTheme;
            dlg.Dock = DockStyle.Fill;
            this.Controls.Add(dlg);
            dlg.Visible = true;
            // The dialog and its menu both take focus requests from this pane's focus manager.
            dlg.FocusManagerProvider = this;
            if (this._ContentControl.MenuVisible)
                this._ContentControl.MenuVisible = false;
            SoftKeyMenu menu = dlg.DialogMenu;
            if (menu != null)
            {
                menu.FocusManagerProvider = this;
                // The menu panel that was passed in is shown, and any pending one-shot panel
                // request is cleared.
                menu.SetCurrentPanel(skmPanelname);
                this._DialogMenuPanel = null;
            }
            dlg.ResizeDialog();
            this.ResumeLayout();
            // The UI mode is saved only when the stack is empty. Otherwise a nested dialog would
            // save Menu and the pane would never get its real mode back.
            if (this._PaneDialogStack.Count == 0)
                this._SavedUIMode = SharedModuleManager.UIModeHandler.Mode;
            SharedModuleManager.UIModeHandler.Mode = UIMode.Menu;
            this.AppUIModeChanged(UIMode.Menu);
            // OP30 is mapped menu-only while any dialog is shown.
            OP30.OP30Mapping = OP30MappingEnum.MENU_ONLY;
            // The push comes after layout, so that TopDialog in SetFocusableControls and
            // AnyDialogOpen already see the new dialog.
            this._PaneDialogStack.Push(dlg);
            this.PrintStack("After pushing " + dlg.Name);
            this.SetFocusableControls();

            AnyDialogOpen = this.HasOpenDialogs;
        }

        public NavDialog CloseDialog()
        {
            // The no-argument form treats the pop as the last close, so the pane layout is
            // restored if the stack empties.
            return CloseDialog(true);
        }

        public NavDialog CloseDialog(bool isLastDialog)
        {
            // Returns null on an empty stack without touching layout.
            if (_PaneDialogStack.Count == 0)
                return null;
            // Clearing the last key lets the same dialog be opened again after any close.
            _LastKey = null;
            this.SuspendLayout();

            NavDialog dlgToRemove = this._PaneDialogStack.Pop();
            // The focus is saved before the dialog is removed, so it records what was focused
            // inside the closing dialog.
            dlgToRemove.DialogLastFocus = _PaneFocusManager.GetFocus();
            this.PrintStack("After popping " + dlgToRemove.Name);
            this.Controls.Remove(dlgToRemove);
            dlgToRemove.AfterClosed();

            // If dialogs remain, the new top is shown. If the stack is empty and isLastDialog is
            // true, pnlPane, the saved soft-key panel and the saved UI mode are restored and the
            // mode is announced.
            if (this.HasOpenDialogs)
            {
                this.ShowTopDialog();
            }
            else if (isLastDialog)
            {
                _ContentControl.InstrumentsBarDialog = false;

                this.RestorePaneLayout();
                ApplicationMenu.SetCurrentPanel(this._SavedSoftKeyPanelName);
                this._SavedSoftKeyPanelName = null;
                SharedModuleManager.UIModeHandler.Mode = this._SavedUIMode;
                SharedModuleManager.UIModeHandler.NotifyMode();
            }
            this.ResumeLayout();

            AnyDialogOpen = this.HasOpenDialogs;
            this.SetFocusableControls();

            return dlgToRemove;
        }

        public void CloseAllDialogs()
        {
            // Pops until empty and passes true only for the final pop. With three dialogs the
            // calls get false, false and then true, so the pane layout is restored once.
            while (_PaneDialogStack.Count > 0)
            {
                CloseDialog(_PaneDialogStack.Count == 1);
            }
        }

        // Close upper subdialogs from a parent dialog
        public void CloseSubdialogs(String key, bool inclusive)
        {
            // Pops the dialogs above the one with this key, and that dialog too when inclusive is
            // true. Example: with the stack A, B, C and C on top, ("A", false) pops C and B and
            // shows A, while ("A", true) also pops A and restores the pane.
            _LastKey = null;
            NavDialog dlgSubDlgToClose;
            NavDialog dlgFirstClosed = null;
            if (_PaneDialogStack.Count == 0)
                return;
            // The instrument-bar dialog flag is cleared as soon as any dialog is open, even if the
            // key is then not found on the stack.
            _ContentControl.InstrumentsBarDialog = false;
            NavDialog dlgSubdialogParent = this._Dialogs[key] as NavDialog;
            // An unregistered key gives null, which the stack never contains, so the method
            // returns.
            if (!this._PaneDialogStack.Contains(dlgSubdialogParent))
                return;
            dlgSubDlgToClose = dlgSubdialogParent;
            // First remove all the upper subdialogs
            while (this._PaneDialogStack.Peek().Key != key)
            {
                dlgSubDlgToClose = this._PaneDialogStack.Pop();
                if (dlgFirstClosed == null)
                    dlgFirstClosed = dlgSubDlgToClose;
            }
            if (inclusive)
            {
                dlgSubDlgToClose = this._PaneDialogStack.Pop();
                if (dlgFirstClosed == null)
                    dlgFirstClosed = dlgSubDlgToClose;
            }
            // Only the first dialog popped is a child control, because ShowTopDialog keeps just
            // the top dialog on screen. It alone gets its focus saved and is removed.
            if (dlgFirstClosed != null)
            {
                dlgFirstClosed.DialogLastFocus = _PaneFocusManager.GetFocus();
                this.Controls.Remove(dlgFirstClosed);
            }
            this.PrintStack("After popping subdialogs of " + dlgSubDlgToClose.Name);
            if (this.HasOpenDialogs)
                this.ShowTopDialog();
            else
            {
                this.RestorePaneLayout();
                ApplicationMenu.SetCurrentPanel(this._SavedSoftKeyPanelName);
                this._SavedSoftKeyPanelName = null;
                SharedModuleManager.UIModeHandler.Mode = this._SavedUIMode;
                SharedModuleManager.UIModeHandler.NotifyMode();
            }
            AnyDialogOpen = this.HasOpenDialogs;
            this.SetFocusableControls();
        }

        private void PrintStack(String msg)
        {
        }
        #endregion Dialog management

        public virtual void Cleanup()
        {
            // Drops the pane's references, disposes the controller, and runs Cleanup on every
            // registered dialog. A controller and a registered dialog must exist, because both are
            // dereferenced.
            this._ApplicationMenu = null;
            this._btnOK = null;
            this._btnCancel = null;
            this._btnReturn = null;
            this._btnReportReturn = null;

            this._ContentControl = null;

            this._Controller.Dispose();
            this._Controller = null;

            this._ControlsToShowWhenDisabled = null;
            this._currentTheme = null;
            this._DialogMessage = null;
            this._DialogReport = null;
            foreach (NavDialog nDlg in this._Dialogs.Values)
            {
                nDlg.Cleanup();
            }
            this._Dialogs = null;
            this._MessageMenu = null;
            this._NoticeFonts = null;
            this._PaneDialogStack = null;
            // The focus manager is shut down before its reference is dropped. After this,
            // SetupMessageDialog returns early because _MessageMenu is null.
            _PaneFocusManager.Shutdown();
            this._PaneFocusManager = null;
            this._PaneLastFocus = null;
            this._ReportMenu = null;
        }

        public bool IsValid()
        {
            // Valid only while an application menu is assigned and the control is neither
            // disposing nor disposed. Cleanup's clearing of the menu makes this false.
            return (this._ApplicationMenu != null && !this.Disposing && !this.IsDisposed);
        }
        #endregion Coding Notes

        private void OnCancelClick(object sender, Torrimex.Navsuite.Common.UI.MultiChangedEventArgs e)
        {
            // Closes first and then reports the button text to the response delegate, so the
            // handler runs after the pane, or the next dialog, is back on screen.
            NavMessageDialog dlg = (NavMessageDialog)this.CloseDialog();
            if (dlg.ResponseMethod != null)
            {
                NavMessageResponseEventArgs rea = new NavMessageResponseEventArgs(this._btnCancel.Text);
                dlg.ResponseMethod(this, rea);
            }
            // The title is reset to a default after every Cancel.
            _DialogMessage.DialogTitle = LT.Get("Action Required");
        }

        private void OnReturnReportClick(object sender, Torrimex.Navsuite.Common.UI.MultiChangedEventArgs e)
        {
            // Closes first. The browser text is then cleared so the next report starts empty.
            this.CloseDialog();
            PlainTextBrowser browser = (PlainTextBrowser)this._DialogReport.GetAppControl();
            browser.ClearText();
        }

        private void OnReturnMessageGridClick(object sender, Torrimex.Navsuite.Common.UI.MultiChangedEventArgs e)
        {
            this.CloseDialog();
        }

        private void OnReturnClick(object sender, Torrimex.Navsuite.Common.UI.MultiChangedEventArgs e)
        {
            // Answers with the Return button's text, then resets the message menu to MainPanel for
            // the next message.
            NavMessageDialog dlg = (NavMessageDialog)this.CloseDialog();
            if (dlg.ResponseMethod != null)
            {
                NavMessageResponseEventArgs rea = new NavMessageResponseEventArgs(this._btnReturn.Text);
                dlg.ResponseMethod(this, rea);
            }
            _DialogMessage.DialogMenu.SetCurrentPanel("MainPanel");
        }

        private void OnOkClick(object sender, Torrimex.Navsuite.Common.UI.MultiChangedEventArgs e)
        {
            // The delegate receives the OK button's current text, which ShowMessage set from
            // buttonTopText.
            NavMessageDialog dlg = (NavMessageDialog)this.CloseDialog();
            if (dlg.ResponseMethod != null)
            {
                NavMessageResponseEventArgs rea = new NavMessageResponseEventArgs(this._btnOK.Text);
                dlg.ResponseMethod(this, rea);
            }
        }

        public void ShowMessageReturn(string message, string title)
        {
            // Both button texts are null, so OK and Cancel are hidden and the dialog opens on
            // ReturnPanel with no direct-OK button.
            this.ShowMessage(message, title, null, null);
        }
        public void ShowMessageOkCancel(string message, string title,
                                        NavMessageResponseDelegate responseMethod)
        {
            this.ShowMessage(message, title, LT.Get("Ok"), LT.Get("Cancel"), responseMethod);
            // OK gets focus only after the dialog has opened and SetFocusableControls has run, so
            // the default focus is replaced.
            _PaneFocusManager.SetFocus(_btnOK);
        }
        public void ShowMessage(string message, string title, string buttonTopText, string buttonBottomText)
        {
            this.ShowMessage(message, title, buttonTopText, buttonBottomText, null);
        }

        public void ShowMessage(string message, string title, string buttonTopText, string buttonBottomText,
                                NavMessageResponseDelegate responseMethod, bool returnButtonVisible)
        {
            // The message dialog is created on first use here. The pane's theme must already be
            // set.
            this.SetupMessageDialog();
            this._DialogMessage.ResponseMethod = responseMethod;
            this._DialogMessage.MessageText = message;
            this._DialogMessage.DialogTitle = title;
            this._btnOK.Text = buttonTopText;
            this._btnCancel.Text = buttonBottomText;
            // A null or empty text hides its button. Example: ("Ok", null) shows only OK, uses
            // MainPanel, and makes OK the direct-OK button.
            bool okVisible = !string.IsNullOrEmpty(buttonTopText);
            bool cancelVisible = !string.IsNullOrEmpty(buttonBottomText);
            this._btnOK.Visible = okVisible;
            this._btnCancel.Visible = cancelVisible;
            this._btnReturn.Visible = returnButtonVisible;
            // ReturnPanel is used only when both texts are empty, and that case has no direct-OK
            // button.
            string panelName = (okVisible || cancelVisible) ? "MainPanel" : "ReturnPanel";
            this._DialogMessage.DirectOKButton = (panelName == "MainPanel") ? this._btnOK : null;
            // OpenDialog ignores this call if the message dialog was the last key opened and
            // nothing has closed since. The fields set above are still updated.
            this.OpenDialog(this._DialogMessage.Key, panelName);
        }

        public void ShowMessage(string message, string title, string buttonTopText, string buttonBottomText,
                           NavMessageResponseDelegate responseMethod)
        {
            this.ShowMessage(message, title, buttonTopText, buttonBottomText, responseMethod, true);
        }

        public void ShowReport(string report, string title)
        {
            // Reports are shown in their normal case unless the three-argument form asks for all
            // capitals.
            this.ShowReport(report, title, false);
        }

        public void ShowReport(string report, string title, bool allCapital)
        {
            this.SetupReportDialog();
            this._DialogReport.DialogTitle = title;
            // The browser is the report dialog's content control, fixed in SetupReportDialog. Its
            // text is replaced on each call.
            PlainTextBrowser browser = (PlainTextBrowser)this._DialogReport.GetAppControl();
            browser.AllCapital = allCapital;
            browser.SetText(report);
            this.OpenDialog(this._DialogReport.Key);
        }

        public void ShowMessageGrid(List<string[]> messages, string title, Font gridOverrideFont, int numColumns, int rowHeight, float[] columnProportions)
        {
            this.SetupMessageGridDialog();
            this._DialogMessageGrid.DialogTitle = title;
            this._DialogMessageGrid.GridOverrideFont = gridOverrideFont;
            // The grid is re-initialised on every call, then filled with one row per entry keyed
            // by index, "0", "1" and so on. The messages list must be non-null.
            this._DialogMessageGrid.GridInitialise(numColumns, rowHeight, columnProportions);
            for (int ctr=0; ctr < messages.Count; ctr++)
            {
                this._DialogMessageGrid.GridAddRow(ctr.ToString(), messages[ctr]);
            }
            this.OpenDialog(this._DialogMessageGrid.Key);
        }

        /// <summary>
        /// One-shot dialog menu panel name, read by OpenDialog and ShowTopDialog and cleared once
        /// used.
        /// </summary>
        private String _DialogMenuPanel;
        public void SetDialogMenuPanel(String panelName)
        {
            this._DialogMenuPanel = panelName;
        }

        void PlainTextBrowserSizeChanged(object sender, System.EventArgs e)
        {
            PlainTextBrowser browser = (PlainTextBrowser)sender;
            // Re-formats the report text whenever the browser is resized.
            browser.Format();
        }

        /// <summary>
        /// One-shot application menu panel name, used and cleared by the next ActivatePane.
        /// </summary>
        private String _MenuPanel;
        public void SetMenuPanel(String panelName)
        {
            this._MenuPanel = panelName;
        }

        protected override void OnCursorChanged(System.EventArgs e)
        {
            base.OnCursorChanged(e);
            // Passes the cursor to every descendant except MultiButtons, which keep their own.
            foreach (Control c in this.Controls)
            {
                RecurseControlsForCursors(c);
            }

            if (this._Dialogs != null)
            {
                // Dialogs that are registered but not on screen are not in Controls, so they are
                // updated here directly.
                foreach (NavDialog dlg in this._Dialogs.Values)
                {
                    dlg.Cursor = this.Cursor;
                }
            }
        }

        private void RecurseControlsForCursors(Control controlCursor)
        {
            // Children are handled before the control itself, so the whole subtree gets the
            // cursor.
            foreach (Control c in controlCursor.Controls)
            {
                RecurseControlsForCursors(c);
            }
            if (!(controlCursor is MultiButton))
                controlCursor.Cursor = this.Cursor;
        }

        protected override void OnResize(System.EventArgs e)
        {
            base.OnResize(e);
            // Every resize recomputes the title and the available region, then repaints.
            ResizeControls();
        }
        
        private void ResizeControls()
        {
            // The title height is the larger of the theme height and a tenth of the control
            // height. Example: with height 563, 10% is 56, so with a theme height of 30 the title
            // is 56 high at (4,4). The region then starts at y = 60 with height 563 - 8 - 56 =
            // 499.
            if (_ShowTitle)
            {
                // With no theme yet, this branch leaves the available region unchanged.
                if (_lblTitle != null && _currentTheme != null)
                {
                    int titleHeight = _currentTheme.GetDimension(ThemeDimension.PageTitleHeight);
                    int proportionalHeight = (int)(this.Height * .1f);
                    _lblTitle.Location = new Point(4, 4);
                    if (proportionalHeight < titleHeight)
                    {
                        _lblTitle.Size = new Size(this.Width - 8, titleHeight);
                    }
                    else
                    {
                        _lblTitle.Size = new Size(this.Width - 8, proportionalHeight);
                    }

                    _availableRegion.Location = new Point(4, _lblTitle.Bottom);
                    _availableRegion.Size = new Size(this.Width - 8, this.Height - 8 - _lblTitle.Height);
                }
            }
            else
            {
   
                // Without a title the region is the control less the 4-pixel border on each side.
                // For 688x563 that gives (4,4) with size 680x555.
                _availableRegion.Location = new Point(4, 4);
                _availableRegion.Size = new Size(this.Width-8, this.Height-8);
       
            }
            // The message buttons take the theme's menu-button size, but only once they exist and
            // a theme is set.
            if (_btnOK != null && _btnCancel != null && _currentTheme != null && _btnReturn != null)
            {
                _btnCancel.Size = _currentTheme.GetSize(ThemeSize.MenuButton);
                _btnOK.Size = _btnCancel.Size;
                _btnReturn.Size = _btnCancel.Size;
            }
            this.Invalidate();
        }

        public virtual void BeginProcessing()
        {
        }

        public virtual void EndProcessing()
        {
        }

        public FocusManager GetFocusManager()
        {
            // Exposes the pane's focus manager to menus and dialogs that use this pane as their
            // focus manager provider.
            return this._PaneFocusManager;
        }

        public void SetOP30Mapping(UIMode mode)
        {
            // Menu wins if either the requested mode or PaneMode is Menu. Then Walk maps to walk
            // mode, and anything else maps to pan-zoom. With the base PaneMode of Pan_Zoom, only a
            // Menu request gives menu-only.
            if (mode == UIMode.Menu || this.PaneMode == UIMode.Menu)
            {
                OP30.OP30Mapping = OP30MappingEnum.MENU_ONLY;
            }
            else if (this.PaneMode == UIMode.Walk)
            {
                OP30.OP30Mapping = OP30MappingEnum.WALK_MODE;
            }
            else
            {
                OP30.OP30Mapping = OP30MappingEnum.PAN_ZOOM;
            }
        }

        protected virtual UIMode PaneMode
        {
            // Base panes report Pan_Zoom, which SetOP30Mapping uses when the requested mode is not
            // Menu.
            get { return UIMode.Pan_Zoom; }
        }

        public virtual void AppUIModeChanged(UIMode newMode)
        {
        }

        public void SetMenuModeIndicator(UIMode newMode)
        {
            MenuIndicatorMode mimOption = this.UseMenuIndicator();
            // Off and On fix the menu indicator regardless of mode. FocusDependent, the base
            // default, shows it only in Menu mode.
            switch (mimOption)
            {
                case MenuIndicatorMode.Off:
                    // Show nothing
                    this._ApplicationMenu.ShowMenuIndicator = false;
                    return;

                case MenuIndicatorMode.On:
                    this._ApplicationMenu.ShowMenuIndicator = true;
                    return;

                case MenuIndicatorMode.FocusDependent:
                    this._ApplicationMenu.ShowMenuIndicator = (newMode == UIMode.Menu);
                    break;
            }
        }
        protected virtual MenuIndicatorMode UseMenuIndicator()
        {
            return MenuIndicatorMode.FocusDependent;
        }

        public virtual void ToggleMenuMode()
        {
            // The sticky-menu flag always flips. With a dialog open, menu visibility and UI mode
            // are left as they are.
            this.ContentControl.StickyMenu = !this.ContentControl.StickyMenu;
            if (!this.HasOpenDialogs)
            {
                // Without a dialog, the menu shows exactly when sticky, and the UI mode is set to
                // Menu or Pan_Zoom to match, then announced.
                this.ContentControl.MenuVisible = this.ContentControl.StickyMenu;
                UIMode mode = this.ContentControl.MenuVisible ? UIMode.Menu : UIMode.Pan_Zoom;
                SharedModuleManager.UIModeHandler.Mode = mode;
                SharedModuleManager.UIModeHandler.NotifyMode();
            }
        }
    }
}
