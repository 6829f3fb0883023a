// Replaces the maker's Torrimex.Navsuite.Logging and Torrimex.Navsuite.TraceLoggingFilters
// libraries: named trace filters that write "name level: text" to System.Diagnostics.Trace when
// the line's level is within the filter's.
using System.Diagnostics;
using Torrimex.Navsuite.Logging;

namespace Torrimex.Navsuite.Logging
{
    public class TraceLogFilter
    {
        public static readonly TraceLogFilter Default = new TraceLogFilter("Default", TraceLevel.Info);

        private readonly string _Name;
        private readonly TraceLevel _Level;

        public TraceLogFilter(string name, TraceLevel level)
        {
            _Name = name;
            _Level = level;
        }

        /// <summary>
        /// With no args the text is written as it is, so a text holding braces is not formatted.
        /// </summary>
        public void WriteLine(TraceLevel level, string format, params object[] args)
        {
            if (level == TraceLevel.Off || level > _Level)
                return;
            string text = args.Length == 0 ? format : string.Format(format, args);
            Trace.WriteLine(_Name + " " + level + ": " + text);
        }
    }
}

namespace Torrimex.Navsuite.TraceLoggingFilters
{
    public static class TraceLogFilters
    {
        public static readonly TraceLogFilter ApplicationBase = new TraceLogFilter("ApplicationBase", TraceLevel.Info);
    }
}
