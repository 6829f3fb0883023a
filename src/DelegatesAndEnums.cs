/*
 * Declares the handler delegates for pane events, plus enums for why an application is unavailable
 * and how the menu indicator behaves.
 */
namespace Torrimex.Navsuite.Applications.Common
{
    public delegate void ActivateNextPaneEventHandler(object sender, ShowHidePaneMenuEventArgs e);
    public delegate void ChangePaneContentsEventHandler(object sender, ChangePaneContentsEventArgs e);
    public delegate void MaxMinPaneEventHandler(object sender, MaxMinPaneEventArgs e);

    public delegate void PaneInformationChangedEventHandler(object sender, PaneInformationEventArgs e); 	
    public delegate void ShowHidePaneMenuEventHandler(object sender, ShowHidePaneMenuEventArgs e);

    [System.Reflection.Obfuscation(Feature = "renaming")]
    public enum AppUnavailableReason
    {
        /// <summary>
        /// AppAvailable is the zero value, so a reason left at its default counts as available.
        /// </summary>
        AppAvailable,
        Unknown,
        NavsuiteMasterUnavailable,
        ChartServerUnavailable,
        MediaServerNotSet,
        MediaServerUnavailable,
        NetworkUnavailable,
        NoNetworkCameraAvailable,
        CD_DVD_DriveUnavaialble
    }

    public enum MenuIndicatorMode
    {
        Off,
        On,
        FocusDependent
    }
}
