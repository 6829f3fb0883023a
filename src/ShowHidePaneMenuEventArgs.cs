/*
 * Event data carrying a pane number, used by both the show/hide pane menu and activate-next-pane
 * handlers; the number defaults to 0 and stays writable.
 */
using Torrimex.Navsuite.Applications.Common.EventArgs;

namespace Torrimex.Navsuite.Applications.Common
{
    public class ShowHidePaneMenuEventArgs : ApplicationsEventArgs
    {
        #region Protected Members
        protected int _PaneNumber;
        #endregion

        #region Properties
        public int PaneNumber
        {
            get { return _PaneNumber; }
            set { _PaneNumber = value; }
        }
        #endregion

        #region Constructors
        public ShowHidePaneMenuEventArgs()
        {
        }
        public ShowHidePaneMenuEventArgs(int thePaneNumber)
        {
            _PaneNumber = thePaneNumber;
        }
        #endregion
    }
}
