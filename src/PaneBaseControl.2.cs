using System.Security.Permissions;
using System.Windows.Forms;

using Torrimex.Navsuite.EventMediator;
using Torrimex.Navsuite.EventMediatorInterface;
using Torrimex.Navsuite.EventMediatorPublishableEvents;
using Torrimex.Navsuite.Common;
using Torrimex.Navsuite.Common.UI;
using Torrimex.Navsuite.Common.Enumerations;
using Torrimex.Navsuite.ServerStatusTracking;
using Torrimex.Navsuite.UI;


using NavUIBase;

using Torrimex.Toolkit.BaseClasses;
using Torrimex.Toolkit.LanguageTranslation;
using Torrimex.Navsuite.TraceLoggingFilters;
using Torrimex.Navsuite.Logging;

namespace Torrimex.Navsuite.Applications.Common
{
    public partial class PaneBaseControl : PaneBaseForm
    {
        // Message that assigns the pane its appearance.
        public event PaneInformationChangedEventHandler PaneAppearanceMessage;

 		/// <summary>
 		/// Callers must carry the strong name that matches the public key in SigningKey.
 		/// </summary>
 		[StrongNameIdentityPermissionAttribute(SecurityAction.Demand, PublicKey = SigningKey.PublicKeyString)]
		public PaneBaseControl() 
		{
            // Runs the designer set-up, which builds the child controls, before anything else
            // touches the pane.
            InitializeComponent();
        }
    }
}
