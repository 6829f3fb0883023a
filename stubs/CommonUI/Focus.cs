// Replaces part of the maker's WinForms toolkit (Torrimex.Navsuite.Common.UI): keypad focus.
// The focus manager holds the focusable controls and the focus, and moves it by its policy.
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Torrimex.Toolkit.BaseClasses;

namespace Torrimex.Navsuite.Common.UI
{
    public interface IFocusable
    {
        bool CanGetFocus { get; }
        bool HasFocus { get; set; }
        void HandleTickKey();
    }

    public interface IHasFocusManager
    {
        FocusManager GetFocusManager();
    }

    /// <summary>
    /// What manages a dialog's opening and closing.
    /// </summary>
    public interface IDialogManager
    {
    }

    public enum FocusRequest
    {
        None,
        Up,
        Down,
        Left,
        Right
    }

    public class FocusManager
    {
        private FocusPolicy _Policy;
        private readonly List<IFocusable> _Controls = new List<IFocusable>();
        private IFocusable _Focus;

        public void SetPolicy(FocusPolicy policy)
        {
            _Policy = policy;
        }

        /// <summary>
        /// With expand the focusable controls inside the given containers are taken, a SoftKeyMenu
        /// giving its current panel's buttons; without it the items are the focusable controls.
        /// A focus that is not among them is dropped.
        /// </summary>
        public void SetFocusableControls(bool expand, params object[] items)
        {
            _Controls.Clear();
            foreach (object item in items)
            {
                if (expand)
                    Collect(item, _Controls);
                else
                    _Controls.Add((IFocusable)item);
            }
            if (!_Controls.Contains(_Focus))
                SetFocus(null);
        }

        internal static void Collect(object item, List<IFocusable> into)
        {
            SoftKeyMenu menu = item as SoftKeyMenu;
            IFocusable focusable = item as IFocusable;
            Control container = item as Control;
            if (menu != null)
            {
                if (menu.CurrentPanel != null)
                    Collect(menu.CurrentPanel, into);
            }
            else if (focusable != null)
            {
                into.Add(focusable);
            }
            else if (container != null)
            {
                foreach (Control child in container.Controls)
                    Collect(child, into);
            }
        }

        public IFocusable[] GetFocusableControls()
        {
            return _Controls.ToArray();
        }

        public IFocusable GetFocus()
        {
            return _Focus;
        }

        public void SetFocus(IFocusable focusable)
        {
            if (_Focus == focusable)
                return;
            if (_Focus != null)
                _Focus.HasFocus = false;
            _Focus = focusable;
            if (_Focus != null)
                _Focus.HasFocus = true;
        }

        /// <summary>
        /// Moves the focus to the policy's next control that can take it; null when there is none,
        /// and the focus stays.
        /// </summary>
        public IFocusable GoFocus(FocusRequest request)
        {
            IFocusable next = _Policy == null ? null : _Policy.Next(_Focus, _Controls, request);
            if (next != null)
                SetFocus(next);
            return next;
        }

        public static FocusRequest ToFocusRequest(Keys keyCode)
        {
            switch (keyCode)
            {
                case Keys.Up: return FocusRequest.Up;
                case Keys.Down: return FocusRequest.Down;
                case Keys.Left: return FocusRequest.Left;
                case Keys.Right: return FocusRequest.Right;
                default: return FocusRequest.None;
            }
        }

        public void Shutdown()
        {
            SetFocus(null);
            _Controls.Clear();
            _Policy = null;
        }
    }

    /// <summary>
    /// Up and down move through the controls in list order.
    /// </summary>
    public class FocusPolicy1DVertical : FocusPolicy
    {
        public override IFocusable Next(IFocusable current, IList<IFocusable> controls, FocusRequest request)
        {
            int step = request == FocusRequest.Down ? 1 : request == FocusRequest.Up ? -1 : 0;
            if (step == 0)
                return null;
            int index = controls.IndexOf(current);
            if (index < 0)
                index = step > 0 ? -1 : controls.Count;
            for (index += step; index >= 0 && index < controls.Count; index += step)
            {
                if (controls[index].CanGetFocus)
                    return controls[index];
            }
            return null;
        }
    }

    /// <summary>
    /// The nearest control in the key's direction by screen position, distance along the
    /// direction and across it weighed by the two numbers. Without a focus the first control that
    /// can take it.
    /// </summary>
    public class FocusPolicy2D : FocusPolicy
    {
        private readonly int _AlongWeight;
        private readonly int _AcrossWeight;

        public FocusPolicy2D() : this(1, 1)
        {
        }

        public FocusPolicy2D(int alongWeight, int acrossWeight)
        {
            _AlongWeight = alongWeight;
            _AcrossWeight = acrossWeight;
        }

        public override IFocusable Next(IFocusable current, IList<IFocusable> controls, FocusRequest request)
        {
            if (request == FocusRequest.None)
                return null;
            IFocusable best = null;
            long bestScore = long.MaxValue;
            Point from = current == null ? Point.Empty : Centre(current);
            foreach (IFocusable candidate in controls)
            {
                if (candidate == current || !candidate.CanGetFocus)
                    continue;
                if (current == null)
                    return candidate;
                Point to = Centre(candidate);
                int dx = to.X - from.X;
                int dy = to.Y - from.Y;
                bool vertical = request == FocusRequest.Up || request == FocusRequest.Down;
                int along = vertical ? dy : dx;
                if (request == FocusRequest.Up || request == FocusRequest.Left)
                    along = -along;
                if (along <= 0)
                    continue;
                long score = (long)_AlongWeight * along + (long)_AcrossWeight * System.Math.Abs(vertical ? dx : dy);
                if (score < bestScore)
                {
                    best = candidate;
                    bestScore = score;
                }
            }
            return best;
        }

        private static Point Centre(IFocusable focusable)
        {
            Control control = (Control)focusable;
            Point centre = new Point(control.Width / 2, control.Height / 2);
            for (; control != null; control = control.Parent)
                centre.Offset(control.Left, control.Top);
            return centre;
        }
    }
}
