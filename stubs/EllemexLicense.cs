// Stand-in for the program's licence service (Ellemex.License and its EllemexLicenseManager), which is not here:
// every licence limitation is refused. There is no key, no setting and nothing that passes it.
using BackItUp.NLogger;
using Ellemex.License;

namespace Ellemex.License
{
    /// <summary>
    /// Features held behind a licence limitation.
    /// </summary>
    public enum LicenseLimitationId
    {
        /// <summary>Restoring backups made by old program versions.</summary>
        LicenseLim_BackItUp_OldversionRestore
    }
}

namespace BackItUp.Infrastructure.EllemexAPIWrapper
{
    /// <summary>
    /// The licence manager stand-in: refuses every limitation.
    /// </summary>
    public class EllemexLicenseManager
    {
        private static readonly EllemexLicenseManager instance = new EllemexLicenseManager();

        private EllemexLicenseManager()
        {
        }

        /// <summary>The one licence manager.</summary>
        public static EllemexLicenseManager Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// Asks the licence service to lift the limitation: always false (refused), as there is no licence service here.
        /// </summary>
        public bool ActivateLicenseLimitation(LicenseLimitationId limitationId)
        {
            LogHelper.UILogger.DebugFormat("EllemexLicenseManager (stand-in): {0} refused, no licence service", limitationId);
            return false;
        }
    }
}
