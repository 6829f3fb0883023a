// Replaces the maker's Torrimex.Toolkit.ExceptionManagement library: publishes an exception to
// System.Diagnostics.Trace as an error.
using System;
using System.Diagnostics;

namespace Torrimex.Toolkit.ExceptionManagement
{
    public static class ExceptionManager
    {
        public static void Publish(Exception ex)
        {
            Trace.TraceError("{0}: {1}{2}{3}", ex.GetType().FullName, ex.Message, Environment.NewLine, ex.StackTrace);
        }
    }
}
