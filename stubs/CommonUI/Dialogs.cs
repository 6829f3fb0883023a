// Replaces part of the maker's WinForms toolkit (Torrimex.Navsuite.Common.UI): the dialogs a pane
// stacks (a title on top, a body, and the dialog's menu at its right), the message, generic and
// scrolling grid dialogs, and the plain text browser that the report dialog holds.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Torrimex.Toolkit.BaseClasses;

namespace Torrimex.Navsuite.Common.UI
{
    public class NavDialog : UserControl
    {
        private readonly NavLabel _lblTitle = new NavLabel();
        private SoftKeyMenu _DialogMenu;
        private Theme _CurrentTheme;

        /// <summary>
        /// Holds what the dialog shows.
        /// </summary>
        protected readonly Panel Body = new Panel();

        public NavDialog(string key)
        {
            Key = key;
            Name = key;
            BackColor = Color.Black;
            ForeColor = Color.White;
            Body.Dock = DockStyle.Fill;
            _lblTitle.Dock = DockStyle.Top;
            _lblTitle.Height = 32;
            _lblTitle.TextAlign = ContentAlignment.MiddleLeft;
            _lblTitle.Font = new Font(FontFamily.GenericSansSerif, 12, FontStyle.Bold);
            Controls.Add(Body);
            Controls.Add(_lblTitle);
        }

        public string Key { get; private set; }
        public IDialogManager DialogManager { get; set; }
        public IHasFocusManager FocusManagerProvider { get; set; }
        public IFocusable DialogLastFocus { get; set; }

        public string DialogTitle
        {
            get { return _lblTitle.Text; }
            set { _lblTitle.Text = value; }
        }

        /// <summary>
        /// Shown at the dialog's right, beside the title and the body.
        /// </summary>
        public SoftKeyMenu DialogMenu
        {
            get { return _DialogMenu; }
            set
            {
                if (_DialogMenu != null)
                    Controls.Remove(_DialogMenu);
                _DialogMenu = value;
                if (_DialogMenu == null)
                    return;
                _DialogMenu.Dock = DockStyle.Right;
                Controls.Add(_DialogMenu);
            }
        }

        public Theme CurrentTheme
        {
            get { return _CurrentTheme; }
            set
            {
                _CurrentTheme = value;
                if (value == null)
                    return;
                _lblTitle.BackColor = value.GetColor("PageTitleBackColor");
                _lblTitle.ForeColor = value.GetColor("PageTitleForeColor");
                if (_DialogMenu != null)
                    _DialogMenu.CurrentTheme = value;
            }
        }

        /// <summary>
        /// The first control of that name in the body, else in the menu's panels.
        /// </summary>
        public Control GetControl(string name)
        {
            Control[] found = Controls.Find(name, true);
            return found.Length > 0 ? found[0] : null;
        }

        /// <summary>
        /// The body's focusable controls, then the buttons of the menu's current panel.
        /// </summary>
        public IFocusable[] GetFocusableControls()
        {
            List<IFocusable> focusables = new List<IFocusable>();
            FocusManager.Collect(Body, focusables);
            FocusManager.Collect(_DialogMenu, focusables);
            return focusables.ToArray();
        }

        public virtual FocusPolicy GetFocusPolicy()
        {
            return new FocusPolicy1DVertical();
        }

        /// <summary>
        /// The focus goes back to the control that last had it while it can still take it, else to
        /// the first that can.
        /// </summary>
        public void InitFocus(FocusManager focusManager)
        {
            IFocusable[] focusables = focusManager.GetFocusableControls();
            IFocusable focus = Array.Find(focusables, f => f == DialogLastFocus && f.CanGetFocus)
                               ?? Array.Find(focusables, f => f.CanGetFocus);
            focusManager.SetFocus(focus);
        }

        /// <summary>
        /// An open list editor in the body takes the zoom key.
        /// </summary>
        public virtual bool HandleZoomButton(Keys keyCode)
        {
            NavListEditor editor = FindOpenEditor(Body);
            if (editor == null)
                return false;
            editor.HandleZoomKeys(keyCode);
            return true;
        }

        public virtual bool HandlePanButton(Keys keyCode)
        {
            return false;
        }

        /// <summary>
        /// The application keys scroll as the pan keys do.
        /// </summary>
        public virtual bool HandleAppKeys(Keys keyCode)
        {
            return HandlePanButton(keyCode);
        }

        public void DialogFocusTransfer(Keys keyCode)
        {
            FocusManagerProvider.GetFocusManager().GoFocus(FocusManager.ToFocusRequest(keyCode));
        }

        public void HandleCrossKey()
        {
            if (_DialogMenu != null && _DialogMenu.CurrentPanel != null)
                _DialogMenu.CurrentPanel.HandleCrossKey();
        }

        public void CloseEditors()
        {
            for (NavListEditor editor = FindOpenEditor(Body); editor != null; editor = FindOpenEditor(Body))
                editor.CloseEditor();
        }

        private static NavListEditor FindOpenEditor(Control container)
        {
            foreach (Control control in container.Controls)
            {
                NavListEditor editor = control as NavListEditor;
                if (editor != null && editor.HasOpenEditor)
                    return editor;
                editor = FindOpenEditor(control);
                if (editor != null)
                    return editor;
            }
            return null;
        }

        public virtual void ResizeDialog()
        {
            PerformLayout();
        }

        public void AfterClosed()
        {
            Visible = false;
        }

        public virtual void Cleanup()
        {
            DialogMenu = null;
            DialogManager = null;
            FocusManagerProvider = null;
            DialogLastFocus = null;
        }
    }

    public delegate void NavMessageResponseDelegate(object sender, NavMessageResponseEventArgs e);

    public class NavMessageResponseEventArgs : EventArgs
    {
        public NavMessageResponseEventArgs(string response)
        {
            Response = response;
        }

        public string Response { get; private set; }
    }

    public class NavMessageDialog : NavDialog
    {
        private readonly Label _lblMessage = new Label();

        public NavMessageDialog(string key) : base(key)
        {
            _lblMessage.Dock = DockStyle.Fill;
            _lblMessage.TextAlign = ContentAlignment.MiddleCenter;
            _lblMessage.Font = new Font(FontFamily.GenericSansSerif, 12);
            Body.Controls.Add(_lblMessage);
        }

        public string MessageText
        {
            get { return _lblMessage.Text; }
            set { _lblMessage.Text = value; }
        }

        public NavMessageResponseDelegate ResponseMethod { get; set; }
        public MultiButton DirectOKButton { get; set; }
    }

    public class NavGenericDialog : NavDialog
    {
        private Control _AppControl;

        public NavGenericDialog(string key) : base(key)
        {
        }

        public void SetAppControl(Control appControl)
        {
            Body.Controls.Clear();
            _AppControl = appControl;
            _AppControl.Dock = DockStyle.Fill;
            Body.Controls.Add(_AppControl);
        }

        public Control GetAppControl()
        {
            return _AppControl;
        }

        public override bool HandlePanButton(Keys keyCode)
        {
            PlainTextBrowser browser = _AppControl as PlainTextBrowser;
            return browser != null && browser.ScrollByKey(keyCode);
        }
    }

    public class NavScrollingGridDialog : NavDialog
    {
        private readonly List<KeyValuePair<string, string[]>> _Rows = new List<KeyValuePair<string, string[]>>();
        private int _NumColumns;
        private int _RowHeight;
        private float[] _ColumnProportions;
        private int _TopRow;

        public NavScrollingGridDialog(string key) : base(key)
        {
            Body.Paint += PaintGrid;
            Body.Resize += delegate { Body.Invalidate(); };
        }

        public Font GridOverrideFont { get; set; }

        /// <summary>
        /// Clears the rows. The columns share the width by the proportions, equally without them.
        /// </summary>
        public void GridInitialise(int numColumns, int rowHeight, float[] columnProportions)
        {
            _NumColumns = numColumns;
            _RowHeight = rowHeight;
            _ColumnProportions = columnProportions;
            _Rows.Clear();
            _TopRow = 0;
            Body.Invalidate();
        }

        public void GridAddRow(string key, string[] cells)
        {
            _Rows.Add(new KeyValuePair<string, string[]>(key, cells));
            Body.Invalidate();
        }

        public string[] GetRow(string key)
        {
            return _Rows.Find(row => row.Key == key).Value;
        }

        public override bool HandlePanButton(Keys keyCode)
        {
            bool used = ScrollKeys.Scroll(keyCode, ref _TopRow, _Rows.Count);
            Body.Invalidate();
            return used;
        }

        private float Proportion(int column)
        {
            return _ColumnProportions == null ? 1 : _ColumnProportions[column];
        }

        private void PaintGrid(object sender, PaintEventArgs e)
        {
            Font font = GridOverrideFont ?? Font;
            float total = 0;
            for (int column = 0; column < _NumColumns; column++)
                total += Proportion(column);
            for (int row = _TopRow; row < _Rows.Count; row++)
            {
                float x = 0;
                int y = (row - _TopRow) * _RowHeight;
                string[] cells = _Rows[row].Value;
                for (int column = 0; column < _NumColumns && column < cells.Length; column++)
                {
                    float width = Body.Width * Proportion(column) / total;
                    Rectangle cell = new Rectangle((int)x, y, (int)width, _RowHeight);
                    TextRenderer.DrawText(e.Graphics, cells[column], font, cell, ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
                    x += width;
                }
            }
        }
    }

    /// <summary>
    /// Shows its text wrapped to its width, from the first shown line down.
    /// </summary>
    public class PlainTextBrowser : Control
    {
        private string[] _Lines = new string[0];
        private int _TopLine;
        private bool _AllCapital;

        public PlainTextBrowser()
        {
            BackColor = Color.Black;
            ForeColor = Color.White;
            Font = new Font(FontFamily.GenericMonospace, 10);
        }

        /// <summary>
        /// The text is shown upper-cased.
        /// </summary>
        public bool AllCapital
        {
            get { return _AllCapital; }
            set { _AllCapital = value; Format(); }
        }

        public string[] Lines
        {
            get { return _Lines; }
        }

        public void SetText(string text)
        {
            Text = text;
        }

        public void ClearText()
        {
            Text = "";
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            _TopLine = 0;
            Format();
        }

        /// <summary>
        /// Wraps the text at spaces to the width into the lines it paints.
        /// </summary>
        public void Format()
        {
            List<string> lines = new List<string>();
            string text = _AllCapital ? Text.ToUpper() : Text;
            if (text.Length > 0)
            {
                foreach (string paragraph in text.Replace("\r\n", "\n").Split('\n'))
                {
                    string line = "";
                    foreach (string word in paragraph.Split(' '))
                    {
                        string longer = line.Length == 0 ? word : line + " " + word;
                        if (line.Length > 0 && Width > 0 && TextRenderer.MeasureText(longer, Font).Width > Width)
                        {
                            lines.Add(line);
                            line = word;
                        }
                        else
                        {
                            line = longer;
                        }
                    }
                    lines.Add(line);
                }
            }
            _Lines = lines.ToArray();
            Invalidate();
        }

        internal bool ScrollByKey(Keys keyCode)
        {
            bool used = ScrollKeys.Scroll(keyCode, ref _TopLine, _Lines.Length);
            Invalidate();
            return used;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            for (int line = _TopLine; line < _Lines.Length; line++)
                TextRenderer.DrawText(e.Graphics, _Lines[line], Font, new Point(0, (line - _TopLine) * Font.Height), ForeColor);
        }
    }

    internal static class ScrollKeys
    {
        /// <summary>
        /// Pan up and down move the first shown line or row by one within the count; true when the
        /// key was one of them.
        /// </summary>
        internal static bool Scroll(Keys keyCode, ref int first, int count)
        {
            if (keyCode != Keys.Up && keyCode != Keys.Down)
                return false;
            first = Math.Max(0, Math.Min(count - 1, first + (keyCode == Keys.Down ? 1 : -1)));
            return true;
        }
    }
}
