/*
 * Pairs a logging module's name with the log level entries shown for it.
 */
using System.Collections.Generic;

namespace ConnectionAssistant.LoggingConfigViewModels
{
    public class LoggingModuleViewModel
    {
        public string Name { get; set; }
        public IEnumerable<LogLevelViewModel> LogLevels { get; set; }
    }
}
