using System.Windows.Forms;

namespace Torrimex.Navsuite.Applications.Common
{
    /// <summary>
    /// Timer that holds a pane until it is collected.
    /// </summary>
    public class CacheTimer : Timer
    {
        private PaneBaseControl myPaneBaseForm;

        public CacheTimer(PaneBaseControl paneBaseForm)
        {
            myPaneBaseForm = paneBaseForm;
        }       

        /// <summary>
        /// Hands the pane over only once. Later calls return null.
        /// </summary>
        public PaneBaseControl GetAndClearTimerPane()
        {
            PaneBaseControl returnVal = myPaneBaseForm;
            myPaneBaseForm = null;
            return returnVal;        
        }
    }
}
