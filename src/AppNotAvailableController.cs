/*
 * Builds the menu shown on a pane that replaces an unavailable application, choosing the menu and
 * its command handlers from the reason given at construction. The handlers go to the menu
 * controller as one list, in the order they are added. RereadChartKey publishes a request through
 * the event mediator, LaunchCMapLicenses publishes only when its check passes, and
 * RetryMasterSelection opens the master status dialog over the pane's content.
 */
using Torrimex.Navsuite.Common;
using Torrimex.Navsuite.Common.Enumerations;
using Torrimex.Navsuite.Common.UI;
using Torrimex.Navsuite.EventMediator;
using Torrimex.Navsuite.EventMediatorPublishableEvents;
using Torrimex.Navsuite.ServerStatusTracking;
using Torrimex.Navsuite.UI;
using System;
using System.IO;

namespace Torrimex.Navsuite.Applications.Common
{
    public sealed class AppNotAvailableController : ControllerBase
    {
        private AppUnavailableReason _AppUnavailableReason;

        public AppNotAvailableController(PaneBaseControl pane, AppUnavailableReason appUnavailableReason)
        {
            _pane = pane;
            _AppUnavailableReason = appUnavailableReason;
        }

        public override void SetUpApplicationMenu(MenuController menuController)
        {
            var lstCommands = new System.Collections.ArrayList();

            // Only ChartServerUnavailable and NavsuiteMasterUnavailable get commands; every other
            // reason gets the general AppInfo menu with an empty command list.
            switch (_AppUnavailableReason)
            {
                case AppUnavailableReason.ChartServerUnavailable:
                    // The three handlers are added in this order before the whole list is handed
                    // to GetMenu.
                    lstCommands.Add(new MultiChangedEventHandler(RetryMasterSelection));
                    lstCommands.Add(new MultiChangedEventHandler(LaunchCMapLicenses));
                    lstCommands.Add(new MultiChangedEventHandler(RereadChartKey));                    
                    _pane.ApplicationMenu = menuController.GetMenu(ApplicationMenu.AppInfo_ChartServerUnavailable, lstCommands);
                    break;
                case AppUnavailableReason.NavsuiteMasterUnavailable:
                    lstCommands.Add(new MultiChangedEventHandler(RetryMasterSelection));
                    _pane.ApplicationMenu = menuController.GetMenu(ApplicationMenu.AppInfo_NavsuiteMasterUnavailable, lstCommands);
                    break;
                default:
                    _pane.ApplicationMenu = menuController.GetMenu(ApplicationMenu.AppInfo, lstCommands);
                    break;
            }
        }

        #region application menu commands
        private void RereadChartKey(object sender, MultiChangedEventArgs args)
        {
            EventMediatorFacade.Publish(new RereadChartKeyRequestedEventArgs());
        }

        private void RetryMasterSelection(object sender, MultiChangedEventArgs args)
        {
            // Shows the last recorded master status, with the pane's content control as the
            // dialog's parent.
            MasterStatusDialog.ShowMasterStatusDialog(NodeStatusRegister.Instance.LastMasterStatusChangedEventArgs, _pane.ContentControl);
        }

        private void LaunchCMapLicenses(object sender, MultiChangedEventArgs e)
        {
            // The launch request is published only when the file at the chart manager path exists;
            // otherwise the command does nothing.
            if (File.Exists(AppSettingsHelper.ChartManagerPath))
            {
                EventMediatorFacade.Publish(new ApplicationManagementEventArgs(
                    AppManagementEvent.Launch, Environment.MachineName, "_chartDatabaseUpdate"));
            }
        }
        #endregion

    }
}
