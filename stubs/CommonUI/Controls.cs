// Replaces part of the maker's WinForms toolkit (Torrimex.Navsuite.Common.UI): the plain panels
// and label, the button and menu enumerations and event arguments, the string measurement, and
// the list editors that take the zoom keys.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Torrimex.Navsuite.Common.UI
{
    public class NavsuitePanel : Panel
    {
    }

    public class BasicPanel : Panel
    {
    }

    public class NavLabel : Label
    {
    }

    public enum ButtonState
    {
        Up,
        SelectedDown
    }

    public enum MenuOrientation
    {
        Horizontal,
        Vertical
    }

    public class MultiChangedEventArgs : EventArgs
    {
    }

    public delegate void MultiChangedEventHandler(object sender, MultiChangedEventArgs e);

    public class ValueChangedEventArgs : EventArgs
    {
        private readonly DateTime _TimeStamp = DateTime.Now;

        /// <summary>
        /// When the value changed.
        /// </summary>
        public DateTime TimeStamp
        {
            get { return _TimeStamp; }
        }
    }

    public static class XXStringsMeasurement
    {
        /// <summary>
        /// The drawn width of the text in pixels.
        /// </summary>
        public static int GetStringWidth(Graphics g, string text, Font font)
        {
            return (int)Math.Ceiling(g.MeasureString(text, font, PointF.Empty, StringFormat.GenericTypographic).Width);
        }
    }

    /// <summary>
    /// A control that shows one value and can open its list of values, whose selection the zoom
    /// keys step while it is open.
    /// </summary>
    public abstract class NavListEditor : Control
    {
        private string[] _Values = new string[0];
        private int _SelectedIndex;

        public bool HasOpenEditor { get; private set; }

        public void OpenEditor(params string[] values)
        {
            _Values = values;
            _SelectedIndex = Math.Max(0, Array.IndexOf(values, Text));
            HasOpenEditor = values.Length > 0;
        }

        public void CloseEditor()
        {
            HasOpenEditor = false;
        }

        /// <summary>
        /// Zoom in (Add) selects the next value, zoom out (Subtract) the one before.
        /// </summary>
        public void HandleZoomKeys(Keys keyCode)
        {
            if (!HasOpenEditor)
                return;
            int step = keyCode == Keys.Add ? 1 : keyCode == Keys.Subtract ? -1 : 0;
            _SelectedIndex = Math.Max(0, Math.Min(_Values.Length - 1, _SelectedIndex + step));
            Text = _Values[_SelectedIndex];
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            TextRenderer.DrawText(e.Graphics, Text, Font, ClientRectangle, ForeColor, TextFormatFlags.VerticalCenter);
        }
    }

    public class NavTextBoxBase : NavListEditor
    {
    }

    public class NavImageSelectBox : NavListEditor
    {
    }
}
