using System.Windows.Forms;
using Torrimex.Navsuite.ServerStatusTracking;

namespace Torrimex.Navsuite.Applications.Common 
{
    /// <summary>
    /// Pane host for an application. It gives access to the active pane and controls the visibility
    /// of the menu and the instrument bar.
    /// </summary>
    public interface IAppContentControl : IPaneContentManager
    {
        bool MenuVisible { get; set; }
        bool InstrumentBarVisible { get; set; }
        /// <summary>
        /// Write-only property with no getter.
        /// </summary>
        bool InstrumentsBarDialog { set; }
        PaneBaseControl ActivePane { get; }
        void MaximizeActivePane();
        void MinimizeActivePane();
        
        /// <summary>
        /// Sets whether the menu remains rendered whilst inactive or whether it is toggled when the 
        /// particular application is promoted/demoted.
        /// </summary>
        bool StickyMenu { get; set; }

        // Save the latest menu position, if any, before swiching to another application.
        void PreserveView();
    }

}
