using System.Security.Permissions;
using System.Windows.Forms;

using Torrimex.Navsuite.EventMediator;
using Torrimex.Navsuite.EventMediatorPublishableEvents;
using Torrimex.Navsuite.Common;
using Torrimex.Navsuite.Common.UI;
using Torrimex.Navsuite.Common.Enumerations;
using Torrimex.Navsuite.ServerStatusTracking;
using Torrimex.Navsuite.UI;

using Torrimex.Toolkit.BaseClasses;
using Torrimex.Toolkit.LanguageTranslation;
using Torrimex.Navsuite.TraceLoggingFilters;
using Torrimex.Navsuite.Logging;

namespace Torrimex.Navsuite.Applications.Common
{
    public partial class PaneBaseControl
    {
        // Message that assigns the pane its appearance.
        public event PaneInformationChangedEventHandler PaneAppearanceMessage;
    }
}
