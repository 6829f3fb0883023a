// Stand-in for the maker's event broker (Torrimex.Navsuite.EventMediator and its publishable
// events): a published event is written to the trace and raised to listeners in this process.
// There is no broker and no other machine.
using System;
using System.Diagnostics;
using Torrimex.Navsuite.Common.Enumerations;

namespace Torrimex.Navsuite.EventMediator
{
    public static class EventMediatorFacade
    {
        public static event Action<EventArgs> Published;

        public static void Publish(EventArgs publishedEvent)
        {
            Trace.WriteLine("EventMediator published " + publishedEvent.GetType().Name);
            Action<EventArgs> handler = Published;
            if (handler != null)
                handler(publishedEvent);
        }
    }
}

namespace Torrimex.Navsuite.EventMediatorPublishableEvents
{
    public class RereadChartKeyRequestedEventArgs : EventArgs
    {
    }

    public class ApplicationManagementEventArgs : EventArgs
    {
        public ApplicationManagementEventArgs(AppManagementEvent managementEvent, string machineName, string application)
        {
            ManagementEvent = managementEvent;
            MachineName = machineName;
            Application = application;
        }

        public AppManagementEvent ManagementEvent { get; private set; }
        public string MachineName { get; private set; }
        public string Application { get; private set; }
    }
}
