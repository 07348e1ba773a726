/*
 * Writes job files into the job folder that DataManager reads, then checks how LoadAllRestorePoint
 * groups them into restore points and how FishEyeJobItem presents each group. Jobs are wrapped the
 * way the sources view wraps them, with one parser shared per group. The file also checks the
 * cancel flag, a missing folder, and an online job that is matched against a known cloud account.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BackItUp.Modules.Restore.Models;
using BIUCore;
using BIUCore.Cloud;
using BIUCore.Models;
using LocalFileRestore;
using Utilities.Common;
using Xunit;

namespace BackItUp.Modules.Restore.Tests
{
    /// <summary>
    /// The restore sources: the job folder's restore points, wrapped as RestoreSourcesViewModelEX
    /// wraps them. The only tests that use the job folder of App.config.
    /// </summary>
    public class RestoreSourcesTests
    {
        static readonly DateTime January = new DateTime(2026, 1, 10, 9, 0, 0);
        static readonly DateTime February = new DateTime(2026, 2, 10, 9, 0, 0);

        [Fact]
        public void EachJobOfTheFolderBecomesOneItemWithItsRestorePoints()
        {
            string folder = TestJobs.JobFolder();
            TestJobs.Write(folder, "Docs_1", "CurrentFormat", TestJobs.Backup("Docs", January));
            string newest = TestJobs.Write(folder, "Docs_2", "CurrentFormat", TestJobs.Backup("docs", February));
            TestJobs.Write(folder, "Photos", "CurrentFormat", TestJobs.Backup("Photos", January.AddDays(1)));
            TestJobs.Write(folder, "Docs_0", "EBP_Version4_0", TestJobs.Backup("Docs", January.AddDays(-1)));
            bool cancel = false;

            IList<RestorePoint> points = DataManager.RestorePointManager.LoadAllRestorePoint(ref cancel);

            // In this example the two CurrentFormat jobs named with different case form one item,
            // which carries the newest job's name. The EBP_Version4_0 job gets its own item. The
            // items run from the newest last run down: the February group, Photos a day after
            // January, then the older Docs.
            Assert.Equal(new[] { "docs", "Photos", "Docs" }, points.Select(p => p.BackupJob.JobName));
            // Within an item the restore points run from oldest to newest.
            Assert.Equal(new[] { January, February }, points[0].RestorePointList.Select(j => j.LastRunTime));

            FishEyeJobItem item = Wrap(points[0]);

            // The ID is the MD5 of the newest job's file path, and the title and description come
            // from that newest job.
            Assert.Equal(MD5.FromString(newest), item.ID);
            Assert.Equal("docs", item.Title);
            Assert.Equal(points[0].BackupJob.GetFormattedTime(February), item.Description);
            Assert.Equal(2, item.RestorePointList.Count);
            Assert.Equal(DataVersion.CurrentFormat, item.RestorePointList[1].Version);
            // The older-version job is a separate item with a single point of its own version.
            Assert.Equal(DataVersion.EBP_Version4_0, Wrap(points[2]).RestorePointList.Single().Version);

            // An item made from the job alone keeps it.
            FishEyeJobItem fromJob = new FishEyeJobItem(points[1].BackupJob);
            Assert.Equal("Photos", fromJob.Title);
            Assert.Equal(FishEyeAction.ReviewFileBackup, fromJob.Action);
        }

        /// <summary>
        /// As RestoreSourcesViewModelEX.CreateUIRestoreData does: one parser of the job's file.
        /// </summary>
        static FishEyeJobItem Wrap(RestorePoint point)
        {
            // One parser of the group's job file serves the data and every point.
            BaseNbiFileParser parser = DataFileParser.CreateParser(point.BackupJob.JobFilePath);
            UIRestoreData data = new UIRestoreData(point.BackupJob, parser);
            foreach (BackupJob job in point.RestorePointList)
            {
                data.RestorePoints.Add(new UIRestorepointData(job, parser));
            }
            return new FishEyeJobItem(data);
        }

        [Fact]
        public void ACancelledLoadStopsAndAMissingSettingFolderGivesNothing()
        {
            string folder = TestJobs.JobFolder();
            TestJobs.Write(folder, "Docs", "CurrentFormat", TestJobs.Backup("Docs", January));
            bool cancel = true;

            // With cancel set from the start, nothing is loaded even though a job exists.
            Assert.Empty(DataManager.RestorePointManager.LoadAllRestorePoint(ref cancel));

            // A deleted job folder gives an empty list rather than an exception.
            Directory.Delete(folder, true);
            cancel = false;
            Assert.Empty(DataManager.RestorePointManager.LoadAllRestorePoint(ref cancel));
        }

        [Fact]
        public void AnOnlineJobOfAKnownAccountNeedsNoParser()
        {
            string folder = TestJobs.JobFolder();
            File.WriteAllText(Path.Combine(folder, "CloudAccounts.xml"),
                "<CloudAccounts><CloudAccount><Target>Google</Target><Email>Me@Example.com</Email></CloudAccount></CloudAccounts>");
            BackupJob online = (BackupJob)DataFileParser.CreateParser(TestJobs.Write(folder, "Cloud", "Unknown", TestJobs.Online("Google", "me@example.com"))).LoadJob();

            // The account lookup ignores case in the email and finds only the account's own
            // target.
            Assert.NotNull(CloudManager.Instance.FindCloudByEmail(OnlineTarget.Google, "me@example.com"));
            Assert.Null(CloudManager.Instance.FindCloudByEmail(OnlineTarget.Microsoft, "me@example.com"));

            // As RestoreSourcesViewModelEX.CreateUIRestoreDataForOnlineJob does.
            FishEyeJobItem item = new FishEyeJobItem(new UIRestoreData(online, null));

            Assert.Equal(DataVersion.Unknown, item.RestoreData.Version);
            // An online item's title is the common online title with the storage display name
            // filled in, and its description is the account email.
            Assert.Equal(ResourceProvider.LoadString("IDS_ONLINE_BACKUPS_COMMON").Replace("[STORAGE_NAME]", "Google Drive"), item.Title);
            Assert.Equal("me@example.com", item.Description);
            Assert.Equal("me@example.com", item.GetCloudEmail());

            online.JobTarget = JobTarget.Local;
            // With a null parser, the constructor accepts an online job but throws
            // NullReferenceException for a local one.
            Assert.Throws<NullReferenceException>(() => new UIRestoreData(online, null));
        }
    }
}
