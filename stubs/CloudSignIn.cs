// Stand-in for the cloud sign-in service behind ViewController.GotoSignInView, which is not here:
// it signs nobody in and answers not signed in (false).
using BackItUp.NLogger;
using BIUCore.Models;

namespace BackItUp.Infrastructure.Navigation
{
    /// <summary>
    /// Cloud sign-in stand-in.
    /// </summary>
    public static class CloudSignIn
    {
        /// <summary>
        /// Signs in to the online target: always false (not signed in), as there is no sign-in service here.
        /// </summary>
        public static bool SignIn(bool isRestore, OnlineTarget target)
        {
            LogHelper.UILogger.DebugFormat("CloudSignIn (stand-in): no sign-in service for {0}, not signed in", target);
            return false;
        }
    }
}
