// Stand-in for the control-center lookup (EllemexHelper), which asked the installed control center for its path:
// here the path is the setting "NCCInstalledPath" of the program's App.config, empty when unset.
using System.Configuration;

namespace BackItUp.Infrastructure.EllemexAPIWrapper
{
    /// <summary>
    /// Where the control center is installed.
    /// </summary>
    public static class EllemexHelper
    {
        /// <summary>
        /// The control center's path from the AppSettings key "NCCInstalledPath"; empty when unset.
        /// </summary>
        public static string GetNCCInstalledPath()
        {
            return ConfigurationManager.AppSettings["NCCInstalledPath"] ?? string.Empty;
        }
    }
}
