using log4net;

namespace BackItUp.NLogger
{
    /// <summary>
    /// The program's loggers.
    /// </summary>
    public static class LogHelper
    {
        private static readonly ILog uiLogger = LogManager.GetLogger("UI");

        /// <summary>
        /// The logger of the user interface ("UI").
        /// </summary>
        public static ILog UILogger
        {
            get { return uiLogger; }
        }
    }
}
