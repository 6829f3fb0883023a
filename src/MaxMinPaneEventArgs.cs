/*
 * Event data carrying a pane number for maximise/minimise pane events; the number is 0 after the
 * parameterless constructor and can be changed later.
 */
using Torrimex.Navsuite.Applications.Common.EventArgs;

namespace Torrimex.Navsuite.Applications.Common
{
    public class MaxMinPaneEventArgs : ApplicationsEventArgs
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
        public MaxMinPaneEventArgs()
        {
        }
        public MaxMinPaneEventArgs(int thePaneNumber)
        {
            _PaneNumber = thePaneNumber;
        }
        #endregion
    }
}
