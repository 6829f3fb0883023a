/*
 * Turns an unavailability reason into the lines of text shown by the not-available pane. Most
 * cases start with a translated "<application>Unavailable" heading and an empty spacer line. These
 * are followed by the translated reason and, where it applies, the master node or media server
 * name.
 */
using System;
using Torrimex.Navsuite.Common.Enumerations;
using Torrimex.Navsuite.ServerStatusTracking;
using Torrimex.Toolkit.LanguageTranslation;

namespace Torrimex.Navsuite.Applications.Common
{
    internal class AppUnavailableNoticeGenerator
    {
        public static string[] GetAppUnavailableNotices(ChangePaneContentsEventArgs paneArgs)
        {
            // The application's enum name forms the heading's translation key, e.g. Video gives
            // "VideoUnavailable".
            var type = paneArgs.Application.ToString();
            // Value throws when no reason is set, so callers must fill AppUnavailableReason first.
            AppUnavailableReason appUnavailableReason = paneArgs.AppUnavailableReason.Value;

            switch (appUnavailableReason)
            {
                case AppUnavailableReason.ChartServerUnavailable:
                    // The master is told to check its own chart key and charts; any other node is
                    // pointed at the master by name.
                    if (NodeConfigHelper.Instance.IsMaster)
                    {
                        return new []
                                   {
                                       LT.Get(type + "Unavailable"), "",
                                       LT.Get("CHECK CHART KEY"), LT.Get("CHECK CHARTS"),
                                       LT.Get("THIS NODE IS MASTER")
                                   };
                    }
                    return new[]
                               {
                                   LT.Get(type + "Unavailable"), "",
                                   LT.Get("CHECK CHART KEY ON MASTER"), LT.Get("CHECK CHARTS ON MASTER"),
                                   string.Format(LT.Get("MASTER IS {0}"), NodeConfigHelper.Instance.MasterNode)
                               };
                case AppUnavailableReason.Unknown:
                    // For an unknown reason the view string itself carries the notices, separated
                    // by '|'.
                    return paneArgs.View.Split('|');
                case AppUnavailableReason.NavsuiteMasterUnavailable:
                    return new[] { LT.Get(type + "Unavailable"), "", LT.Get(appUnavailableReason.ToString()), string.Format(LT.Get("MASTER IS {0}"), NodeConfigHelper.Instance.MasterNode) };
                case AppUnavailableReason.MediaServerUnavailable:
                    return new[] { LT.Get(type + "Unavailable"), "", LT.Get(appUnavailableReason.ToString()), string.Format(LT.Get("MEDIA SERVER IS {0}"), MediaServerAvailabilityHandler.Instance.MediaServer) };
                case AppUnavailableReason.NetworkUnavailable:
                    // For a network failure, only video and video capture add the media server
                    // line.
                    switch (paneArgs.Application)
                    {
                        case ApplicationType.Video:
                        case ApplicationType.VideoCapture:
                            return new[] { LT.Get(type + "Unavailable"), "", LT.Get(appUnavailableReason.ToString()), string.Format(LT.Get("MEDIA SERVER IS {0}"), MediaServerAvailabilityHandler.Instance.MediaServer) };
                        default:
                            return new[] { LT.Get(type + "Unavailable"), "", LT.Get(appUnavailableReason.ToString()) };
                    }
                case AppUnavailableReason.CD_DVD_DriveUnavaialble:
                    // This case gives a single line with no application heading.
                    return new[] { LT.Get("No DVD/CD Player Available") };
                default:
                    // Remaining reasons, including MediaServerNotSet and NoNetworkCameraAvailable,
                    // use the enum name as the translation key.
                    return new[] { LT.Get(type + "Unavailable"), "", LT.Get(appUnavailableReason.ToString()) };
            }
        }
    }
}
