/*
 * Windows Forms timer that carries one pane; GetAndClearTimerPane hands the pane out once and
 * returns null on any later call.
 */
using System.Windows.Forms;

namespace Torrimex.Navsuite.Applications.Common
{
    public class CacheTimer : Timer
    {
        private PaneBaseControl myPane;

        public CacheTimer(PaneBaseControl pane)
        {
            myPane = pane;
        }       

        public PaneBaseControl GetAndClearTimerPane()
        {
            PaneBaseControl returnVal = myPane;
            myPane = null;
            return returnVal;        
        }
    }
}
