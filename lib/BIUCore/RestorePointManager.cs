using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BIUCore.Models;
using LocalFileRestore;

namespace BIUCore
{
    /// <summary>
    /// Reads the restore points of the job folder.
    /// </summary>
    public class RestorePointManager
    {
        private const string JobFileExtension = ".nbi";

        /// <summary>
        /// Reads every job file (*.nbi) in the job folder and gives one RestorePoint per job name
        /// (ignoring case) and data version, so the files of one RestorePoint share their format;
        /// newest job first, each list oldest first. Unreadable files are left out; a missing folder
        /// gives an empty list. When cancel is set, it stops between files and returns what it
        /// has.
        /// </summary>
        public IList<RestorePoint> LoadAllRestorePoint(ref bool cancel)
        {
            var result = new List<RestorePoint>();

            string folder = DataManager.JobFolder;
            if (folder == null || !Directory.Exists(folder))
            {
                return result;
            }

            string[] files = Directory.GetFiles(folder, "*" + JobFileExtension, SearchOption.TopDirectoryOnly)
                .Where(f => string.Equals(Path.GetExtension(f), JobFileExtension, StringComparison.OrdinalIgnoreCase))
                .OrderBy(f => f, StringComparer.OrdinalIgnoreCase)
                .ToArray();

            var groups = new Dictionary<string, List<BackupJob>>(StringComparer.OrdinalIgnoreCase);
            foreach (string file in files)
            {
                if (cancel)
                {
                    break;
                }

                BaseNbiFileParser parser = DataFileParser.CreateParser(file);
                if (parser == null)
                {
                    continue;
                }

                BackupJob job = parser.LoadJob() as BackupJob;
                if (job == null)
                {
                    continue;
                }

                string key = (job.JobName ?? string.Empty) + "|" + (int)parser.DataVer;
                List<BackupJob> jobs;
                if (!groups.TryGetValue(key, out jobs))
                {
                    jobs = new List<BackupJob>();
                    groups.Add(key, jobs);
                }
                jobs.Add(job);
            }

            foreach (List<BackupJob> jobs in groups.Values)
            {
                List<BackupJob> oldestFirst = jobs.OrderBy(j => j.LastRunTime).ToList();
                result.Add(new RestorePoint
                {
                    BackupJob = oldestFirst[oldestFirst.Count - 1],
                    RestorePointList = oldestFirst
                });
            }

            return result.OrderByDescending(p => p.BackupJob.LastRunTime).ToList();
        }
    }
}
