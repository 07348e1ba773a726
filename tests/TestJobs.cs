using System;
using System.IO;

namespace BackItUp.Modules.Restore.Tests
{
    /// <summary>
    /// Writes job files and their data folders the way the program keeps them.
    /// </summary>
    static class TestJobs
    {
        /// <summary>
        /// The job folder that the tests' App.config names, emptied.
        /// </summary>
        public static string JobFolder()
        {
            return NewFolder("testjobs");
        }

        /// <summary>
        /// An empty folder under the test output folder.
        /// </summary>
        public static string NewFolder(string name)
        {
            string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, name);
            if (Directory.Exists(folder))
            {
                Directory.Delete(folder, true);
            }
            Directory.CreateDirectory(folder);
            return folder;
        }

        /// <summary>
        /// Writes "name.nbi" of that data version holding the job's XML, and the given files
        /// (paths relative to the data folder) in the data folder "name" beside it.
        /// </summary>
        public static string Write(string folder, string name, string version, string jobXml, params string[] dataFiles)
        {
            string file = Path.Combine(folder, name + ".nbi");
            File.WriteAllText(file, "<NbiFile DataVersion=\"" + version + "\">" + jobXml + "</NbiFile>");
            foreach (string dataFile in dataFiles)
            {
                string path = Path.Combine(folder, name, dataFile);
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                File.WriteAllText(path, dataFile);
            }
            return file;
        }

        /// <summary>
        /// The XML of a backup job; more holds further elements of it.
        /// </summary>
        public static string Backup(string name, DateTime lastRun, string more = "")
        {
            return "<BackupJob><JobName>" + name + "</JobName><LastRunTime>" + lastRun.ToString("s") + "</LastRunTime>" + more + "</BackupJob>";
        }

        /// <summary>
        /// The XML of an online backup job of that cloud account.
        /// </summary>
        public static string Online(string target, string email)
        {
            return Backup("Cloud", new DateTime(2026, 3, 1), "<JobTarget>Online</JobTarget><ExtendJobTarget><OnlineTarget>" + target
                + "</OnlineTarget></ExtendJobTarget><CloudUser><Email>" + email + "</Email></CloudUser><Option><OnlineUserEmail>" + email + "</OnlineUserEmail></Option>");
        }
    }
}
