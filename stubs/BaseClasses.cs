// Replaces the maker's Torrimex.Toolkit.BaseClasses library: the base of the focus policies.
using System.Collections.Generic;
using Torrimex.Navsuite.Common.UI;

namespace Torrimex.Toolkit.BaseClasses
{
    public abstract class FocusPolicy
    {
        /// <summary>
        /// The control that the focus moves to from current for the request, among the controls
        /// that can take the focus; null when there is none.
        /// </summary>
        public abstract IFocusable Next(IFocusable current, IList<IFocusable> controls, FocusRequest request);
    }
}
