// Replaces part of the maker's WinForms toolkit (Torrimex.Navsuite.Common.UI): the soft-key
// button, the panels of buttons and the menu that holds them. The theme keys that name images in
// the real toolkit name plain colours here.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Torrimex.Navsuite.Common.UI
{
    public class MultiButton : Control, IFocusable
    {
        private ButtonState _State;
        private bool _HasFocus;
        private Theme _CurrentTheme;

        public event MultiChangedEventHandler StateChanged;

        public MultiButton()
        {
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);
            AdditionalButtonText = "";
        }

        public ButtonState State
        {
            get { return _State; }
            set { _State = value; Invalidate(); }
        }

        public bool IsDirectOK { get; set; }
        public bool IsReturn { get; set; }
        public object DomainData { get; set; }
        public float SliderValue { get; set; }
        public string AdditionalButtonText { get; set; }
        public string KeyNormalBackgroundImage { get; set; }
        public string KeyMouseDownBackgroundImage { get; set; }
        public string KeyMouseHoverBackgroundImage { get; set; }
        public string KeyTextColorEnabled { get; set; }
        public string KeyTextColorDisabled { get; set; }
        public string KeyFontMain { get; set; }

        public Theme CurrentTheme
        {
            get { return _CurrentTheme; }
            set { _CurrentTheme = value; Invalidate(); }
        }

        public bool CanGetFocus
        {
            get { return Visible && Enabled; }
        }

        public bool HasFocus
        {
            get { return _HasFocus; }
            set { _HasFocus = value; Invalidate(); }
        }

        /// <summary>
        /// As a click: raises StateChanged.
        /// </summary>
        public void ActivateButton()
        {
            MultiChangedEventHandler handler = StateChanged;
            if (handler != null)
                handler(this, new MultiChangedEventArgs());
        }

        public void HandleTickKey()
        {
            ActivateButton();
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            ActivateButton();
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            Invalidate();
        }

        /// <summary>
        /// The focused button takes the hover colour and a frame.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            string backKey = _State == ButtonState.SelectedDown ? KeyMouseDownBackgroundImage
                           : _HasFocus ? KeyMouseHoverBackgroundImage : KeyNormalBackgroundImage;
            e.Graphics.Clear(ThemeColor(backKey, Color.DimGray));
            Color textColor = ThemeColor(Enabled ? KeyTextColorEnabled : KeyTextColorDisabled, Color.White);
            TextRenderer.DrawText(e.Graphics, Text + Environment.NewLine + AdditionalButtonText, Font, ClientRectangle, textColor,
                                  TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.WordBreak);
            if (_HasFocus)
            {
                using (Pen pen = new Pen(textColor, 3))
                    e.Graphics.DrawRectangle(pen, 1, 1, Width - 3, Height - 3);
            }
        }

        private Color ThemeColor(string key, Color fallback)
        {
            return _CurrentTheme == null || key == null ? fallback : _CurrentTheme.GetColor(key);
        }
    }

    public class SoftKeyPanel : Panel
    {
        public Control GetControl(string name)
        {
            return Controls[name];
        }

        /// <summary>
        /// Gives the focus to the first button that can take it.
        /// </summary>
        public void SetFocus()
        {
            SoftKeyMenu menu = (SoftKeyMenu)Parent;
            foreach (Control control in Controls)
            {
                MultiButton button = control as MultiButton;
                if (button != null && button.CanGetFocus && menu.FocusManagerProvider != null)
                {
                    menu.FocusManagerProvider.GetFocusManager().SetFocus(button);
                    return;
                }
            }
        }

        /// <summary>
        /// Presses the visible Return button.
        /// </summary>
        public void HandleCrossKey()
        {
            foreach (Control control in Controls)
            {
                MultiButton button = control as MultiButton;
                if (button != null && button.IsReturn && button.Visible)
                {
                    button.ActivateButton();
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Panels of buttons, one shown at a time, with a mark above them while the menu indicator is
    /// on.
    /// </summary>
    public class SoftKeyMenu : Control
    {
        private readonly Panel _MenuIndicator = new Panel();
        private Theme _CurrentTheme;
        private bool _Available = true;

        public SoftKeyMenu()
        {
            BackColor = Color.Black;
            MenuOrientation = MenuOrientation.Vertical;
            MenuSize = new Size(112, 400);
            ButtonSize = new Size(104, 48);
            ButtonSpacing = 4;
            KeyDefaultButtonFontMain = "BtnTextFontMainDefault";
            KeyDefaultButtonFontValue = "BtnTextFontValueDefault";
            KeyDefaultButtonTextColorActive = "BtnTextColorDefaultActive";
            KeyDefaultButtonTextColorInactive = "BtnTextColorDefaultInactive";
            KeyDefaultAdditionalTextColorActive = "BtnAddTextColorDefaultActive";
            KeyDefaultButtonNormalBackgroundImage = "RightMenuBtnDefaultActiveUp";
            KeyDefaultButtonMouseDownBackgroundImage = "RightMenuBtnDefaultActiveDown";
            KeyDefaultButtonMouseHoverBackgroundImage = "RightMenuBtnDefaultSelected";
            KeyDefaultPanelBackgroundImage = "RightMenuBkg";
            _MenuIndicator.BackColor = Color.Orange;
            _MenuIndicator.Dock = DockStyle.Top;
            _MenuIndicator.Height = 6;
            _MenuIndicator.Visible = false;
            Controls.Add(_MenuIndicator);
        }

        public MenuOrientation MenuOrientation { get; set; }
        public Point MenuLocation { get; set; }
        public Size MenuSize { get; set; }
        public Size ButtonSize { get; set; }
        public int ButtonSpacing { get; set; }
        public int MenuSpacer { get; set; }
        public string KeyDefaultButtonFontMain { get; set; }
        public string KeyDefaultButtonFontValue { get; set; }
        public string KeyDefaultButtonTextColorActive { get; set; }
        public string KeyDefaultButtonTextColorInactive { get; set; }
        public string KeyDefaultAdditionalTextColorActive { get; set; }
        public string KeyDefaultButtonNormalBackgroundImage { get; set; }
        public string KeyDefaultButtonMouseDownBackgroundImage { get; set; }
        public string KeyDefaultButtonMouseHoverBackgroundImage { get; set; }
        public string KeyDefaultPanelBackgroundImage { get; set; }
        public IHasFocusManager FocusManagerProvider { get; set; }
        public SoftKeyPanel CurrentPanel { get; private set; }

        public Theme CurrentTheme
        {
            get { return _CurrentTheme; }
            set
            {
                _CurrentTheme = value;
                foreach (SoftKeyPanel panel in Panels())
                {
                    panel.BackColor = value.GetColor(KeyDefaultPanelBackgroundImage);
                    foreach (MultiButton button in panel.Controls)
                        button.CurrentTheme = value;
                }
            }
        }

        /// <summary>
        /// An unavailable menu disables its buttons.
        /// </summary>
        public bool Available
        {
            get { return _Available; }
            set
            {
                _Available = value;
                foreach (SoftKeyPanel panel in Panels())
                {
                    foreach (MultiButton button in panel.Controls)
                        button.Enabled = value;
                }
            }
        }

        public bool ShowMenuIndicator
        {
            get { return _MenuIndicator.Visible; }
            set { _MenuIndicator.Visible = value; }
        }

        public void AddPanel(string name)
        {
            SoftKeyPanel panel = new SoftKeyPanel();
            panel.Name = name;
            panel.Dock = DockStyle.Fill;
            panel.Visible = false;
            if (_CurrentTheme != null)
                panel.BackColor = _CurrentTheme.GetColor(KeyDefaultPanelBackgroundImage);
            Controls.Add(panel);
            // Docked first, so the indicator keeps its strip above the panels.
            _MenuIndicator.SendToBack();
        }

        /// <summary>
        /// Places the button after the panel's others; a theme key that the button leaves unset
        /// takes the menu's default.
        /// </summary>
        public void AddButton(string panelName, MultiButton button)
        {
            Control panel = Controls[panelName];
            int index = panel.Controls.Count;
            Size step = MenuOrientation == MenuOrientation.Vertical
                ? new Size(0, ButtonSize.Height + ButtonSpacing)
                : new Size(ButtonSize.Width + ButtonSpacing, 0);
            button.Location = new Point(MenuLocation.X + step.Width * index, MenuLocation.Y + step.Height * index);
            button.Size = ButtonSize;
            button.KeyNormalBackgroundImage = button.KeyNormalBackgroundImage ?? KeyDefaultButtonNormalBackgroundImage;
            button.KeyMouseDownBackgroundImage = button.KeyMouseDownBackgroundImage ?? KeyDefaultButtonMouseDownBackgroundImage;
            button.KeyMouseHoverBackgroundImage = button.KeyMouseHoverBackgroundImage ?? KeyDefaultButtonMouseHoverBackgroundImage;
            button.KeyTextColorEnabled = button.KeyTextColorEnabled ?? KeyDefaultButtonTextColorActive;
            button.KeyTextColorDisabled = button.KeyTextColorDisabled ?? KeyDefaultButtonTextColorInactive;
            button.KeyFontMain = button.KeyFontMain ?? KeyDefaultButtonFontMain;
            button.CurrentTheme = button.CurrentTheme ?? _CurrentTheme;
            button.Enabled = _Available;
            panel.Controls.Add(button);
        }

        /// <summary>
        /// Shows that panel only. An unknown name leaves the menu as it is.
        /// </summary>
        public void SetCurrentPanel(string name)
        {
            SoftKeyPanel current = Controls[name] as SoftKeyPanel;
            if (current == null)
                return;
            foreach (SoftKeyPanel panel in Panels())
                panel.Visible = panel == current;
            CurrentPanel = current;
        }

        private IEnumerable<SoftKeyPanel> Panels()
        {
            foreach (Control control in Controls)
            {
                SoftKeyPanel panel = control as SoftKeyPanel;
                if (panel != null)
                    yield return panel;
            }
        }

        /// <summary>
        /// Gives the focus to the first button of the current panel that can take it.
        /// </summary>
        public void InitFocus()
        {
            if (CurrentPanel != null)
                CurrentPanel.SetFocus();
        }
    }
}
