// Stand-in for the program's analytics (BackItUp.Common.AnalyticsHelper) and guide tracking
// (EllemexGuideHelper, NeroGuideHelper) services, which are not here: each call logs what it would send and sends nothing.
using BackItUp.Infrastructure.Interface;
using BackItUp.Infrastructure.Models;
using BackItUp.NLogger;

namespace BackItUp.Common
{
    /// <summary>
    /// Analytics stand-in: logs page views and events.
    /// </summary>
    public static class AnalyticsHelper
    {
        /// <summary>
        /// Pages reported as viewed.
        /// </summary>
        public enum Screens
        {
            /// <summary>The restore sources page.</summary>
            Restore,

            /// <summary>The restore options page.</summary>
            RestoreOptions
        }

        /// <summary>Logs the page view it would send.</summary>
        public static void TrackPageView(Screens screen)
        {
            LogHelper.UILogger.DebugFormat("AnalyticsHelper (stand-in, not sent): page view {0}", screen);
        }

        /// <summary>Logs the event it would send.</summary>
        public static void TrackEvent(string category, string action)
        {
            LogHelper.UILogger.DebugFormat("AnalyticsHelper (stand-in, not sent): event {0} / {1}", category, action);
        }
    }
}

namespace BackItUp.Infrastructure.EllemexAPIWrapper
{
    /// <summary>
    /// Guide tracking stand-in: logs what a view reports.
    /// </summary>
    public static class EllemexGuideHelper
    {
        /// <summary>Logs the tracking record it would send.</summary>
        public static void SendEllemexGuideTracking(IEllemexGuideTracking tracking)
        {
            if (tracking == null)
            {
                return;
            }

            LogHelper.UILogger.Debug(string.Format(
                "EllemexGuideHelper (stand-in, not sent): operation {0}.{1}.{2}.{3}, screen {4}, error {5}, extra '{6}', error message '{7}'",
                tracking.ContextOperationLevelOne, tracking.ContextOperationLevelTwo, tracking.ContextOperationLevelThree,
                tracking.ContextOperationLevelFour, tracking.ContextScreen, tracking.ContextError,
                tracking.ExtraMessage, tracking.ErrorMessage));
        }
    }
}

namespace BackItUp.Infrastructure.NeroAPIWrapper
{
    /// <summary>
    /// Guide tracking stand-in for jobs: logs what a job reports.
    /// </summary>
    public static class NeroGuideHelper
    {
        /// <summary>Logs the tracking record it would send.</summary>
        public static void SendNeroGuideTracking(NeroGuideTracking tracking)
        {
            if (tracking == null)
            {
                return;
            }

            LogHelper.UILogger.Debug(string.Format(
                "NeroGuideHelper (stand-in, not sent): operation {0}.{1}.{2}.{3}, screen {4}, error {5}, extra '{6}', error message '{7}'",
                tracking.OperationLevelOne, tracking.OperationLevelTwo, tracking.OperationLevelThree,
                tracking.OperationLevelFour, tracking.Screen, tracking.Error,
                tracking.ExtraMessage, tracking.ErrorMessage));
        }
    }
}
