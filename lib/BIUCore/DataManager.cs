using System;
using System.Configuration;
using System.IO;

namespace BIUCore
{
    /// <summary>
    /// The program's shared managers.
    /// </summary>
    public static class DataManager
    {
        private static readonly UIJobManager uiJobManager = new UIJobManager();
        private static readonly MyCloud myCloud = new MyCloud();
        private static readonly RestorePointManager restorePointManager = new RestorePointManager();

        /// <summary>
        /// Runs restore jobs.
        /// </summary>
        public static UIJobManager UIJobManagerInstance
        {
            get { return uiJobManager; }
        }

        /// <summary>
        /// Tells when the cloud accounts change.
        /// </summary>
        public static MyCloud MyCloudInstance
        {
            get { return myCloud; }
        }

        /// <summary>
        /// Reads the restore points of the job folder.
        /// </summary>
        public static RestorePointManager RestorePointManager
        {
            get { return restorePointManager; }
        }

        /// <summary>
        /// The folder of the job files: the "JobFolder" setting, a relative path taken from the
        /// program's folder; null when it is not set.
        /// </summary>
        internal static string JobFolder
        {
            get
            {
                string folder = ConfigurationManager.AppSettings["JobFolder"];
                return string.IsNullOrWhiteSpace(folder) ? null : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, folder.Trim());
            }
        }
    }
}
