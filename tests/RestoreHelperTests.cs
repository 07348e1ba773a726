/*
 * Builds restore points from job files written in several data versions and checks how
 * RestoreHelper.CreateRestoreJob maps each one into a RestoreJob. It checks which of the job file
 * path and the data folder get filled, which target is used, whether the job counts as old format,
 * and which options carry over. The shared JobXml sets a network target, the old-format flag, an
 * email and the password flag, so each test shows what its version keeps or drops. An online point
 * with no parser yields null.
 */
using System;
using System.Collections.Generic;
using BackItUp.Modules.Restore.Models;
using BIUCore.Models;
using LocalFileRestore;
using Xunit;

namespace BackItUp.Modules.Restore.Tests
{
    /// <summary>
    /// RestoreHelper.CreateRestoreJob: one builder per format group of the restore point.
    /// </summary>
    public class RestoreHelperTests
    {
        static readonly DateTime Run = new DateTime(2026, 2, 1, 10, 0, 0);
        const string JobXml = "<JobTarget>Network</JobTarget><TargetPath>/backups</TargetPath><IsOldFormatVersion>true</IsOldFormatVersion>"
            + "<Option><OnlineUserEmail>me@example.com</OnlineUserEmail><IsNeedPassword>true</IsNeedPassword></Option>";

        /// <summary>
        /// The folder is named after the version to keep the tests' files apart, and the job's data
        /// holds one file, C/a.txt.
        /// </summary>
        static UIRestorepointData Point(string version, string jobXml)
        {
            string folder = TestJobs.NewFolder("helper-" + version);
            return new UIRestorepointData(DataFileParser.CreateParser(TestJobs.Write(folder, "Docs", version, jobXml, "C/a.txt")));
        }

        [Fact]
        public void CurrentFormatKeepsTheJobsTargetVersionAndEmail()
        {
            UIRestorepointData point = Point("CurrentFormat", TestJobs.Backup("Docs", Run, JobXml));
            IList<RestoreFile> files = new List<RestoreFile>() { new RestoreFile() { FilePath = "C/a.txt" } };

            RestoreJob job = RestoreHelper.CreateRestoreJob(point, files);

            Assert.Equal(JobType.Restore, job.Type);
            Assert.Equal("Docs", job.JobName);
            Assert.Equal(point.ID, job.BackupJobID);
            // The file list passed in becomes the selection as given.
            Assert.Equal(files, job.SelectedFileList);
            Assert.Equal(point.Data.JobFilePath, job.NbiFilePath);
            // For this version both the nbix path and the archive path are the parser's data
            // folder, while the backup target keeps the job's own path.
            Assert.Equal(point.Parser.DataFolder, job.NbixFilePath);
            Assert.Equal(point.Parser.DataFolder, job.BackupArchivePath);
            Assert.Equal("/backups", job.BackupTarget);
            Assert.Equal(JobTarget.Network, job.JobTarget);
            Assert.True(job.IsOldFormatVersion);
            Assert.Equal("me@example.com", job.RestoreOption.OnlineUserEmail);
            Assert.True(job.RestoreOption.IsNeedPassword);
            Assert.True(job.RestoreOption.IsArchive);
            Assert.Equal(ConflictOption.AlwaysReplaceExistingFiles, job.RestoreOption.ConflictOpt);
        }

        [Fact]
        public void ReworkReadsTheDataFolderIntoTheUserDataDirectory()
        {
            UIRestorepointData point = Point("Rework", TestJobs.Backup("Docs", Run, JobXml));

            // A null file list gives an empty selection, as asserted below.
            RestoreJob job = RestoreHelper.CreateRestoreJob(point, null);

            Assert.Null(job.NbiFilePath);
            Assert.Equal(point.Parser.DataFolder, job.NbixFilePath);
            // Here the data folder replaces the job's target path, and the target becomes the user
            // data directory.
            Assert.Equal(point.Parser.DataFolder, job.BackupTarget);
            Assert.Equal(JobTarget.UserDataDirectory, job.JobTarget);
            Assert.False(job.IsOldFormatVersion);
            // This version drops the email from JobXml, leaving it empty, and clears the
            // old-format flag.
            Assert.Equal(string.Empty, job.RestoreOption.OnlineUserEmail);
            Assert.Empty(job.SelectedFileList);
        }

        [Fact]
        public void OldStructFormatReadsTheJobFileAsVersionOneFive()
        {
            UIRestorepointData point = Point("OldStructFormat", TestJobs.Backup("Docs", Run, JobXml));

            RestoreJob job = RestoreHelper.CreateRestoreJob(point, null);

            Assert.Equal(point.Data.JobFilePath, job.NbiFilePath);
            // Only the job file is read, so no nbix path is set.
            Assert.Null(job.NbixFilePath);
            Assert.True(job.IsOldFormatVersion);
            // This version also records Version1_5 as the old version number.
            Assert.Equal((int)JobVersionNumber.Version1_5, job.OldVersionNumber);
            Assert.Equal(JobTarget.Network, job.JobTarget);
            Assert.Equal(string.Empty, job.RestoreOption.OnlineUserEmail);
        }

        [Fact]
        public void DriveBackupCarriesTheSelectedDrive()
        {
            UIRestorepointData point = Point("DriveBackup",
                "<DriveBackupJob><JobName>System</JobName><DriveList><DriveItem><Letter>C</Letter></DriveItem></DriveList></DriveBackupJob>");
            // The drive must be picked on the point before the job is built, and the job then
            // holds that same drive object.
            point.SelectedDrive = ((DriveBackupJob)point.Data).DriveList[0];

            RestoreJob job = RestoreHelper.CreateRestoreJob(point, new List<RestoreFile>());

            Assert.True(job.IsDriveBackup);
            Assert.Same(point.SelectedDrive, job.SelectedDriveItem);
            // A drive backup restores to the user data directory target.
            Assert.Equal(JobTarget.UserDataDirectory, job.JobTarget);
            Assert.Equal(point.Data.JobFilePath, job.NbiFilePath);
            Assert.True(job.IsOldFormatVersion);
        }

        [Fact]
        public void BackupCatalogReadsTheJobFileAsOldFormat()
        {
            // Only a Local target is given, and the catalog format keeps that target.
            UIRestorepointData point = Point("BackupCatalog", TestJobs.Backup("Docs", Run, "<JobTarget>Local</JobTarget>"));

            RestoreJob job = RestoreHelper.CreateRestoreJob(point, null);

            Assert.Equal(point.Data.JobFilePath, job.NbiFilePath);
            Assert.Null(job.NbixFilePath);
            Assert.True(job.IsOldFormatVersion);
            Assert.Equal(JobTarget.Local, job.JobTarget);
        }

        [Fact]
        public void AnOnlinePointWithoutParserGivesNoJob()
        {
            // A new job held in memory with an online target, with no file or parser behind it.
            BackupJob online = (BackupJob)Job.CreateNewJob(JobType.Backup);
            online.JobTarget = JobTarget.Online;

            Assert.Null(RestoreHelper.CreateRestoreJob(new UIRestorepointData(online, null), null));
        }

        [Theory]
        [InlineData("Direct", false)]
        [InlineData("MirrorImage", false)]
        [InlineData("Normal", true)]
        public void OnlyCompressedBackupsAreArchives(string level, bool isArchive)
        {
            // Of the three levels given, only Normal marks the restore as an archive.
            UIRestorepointData point = Point("Rework", TestJobs.Backup("Docs", Run, "<Option><CompressLevel>" + level + "</CompressLevel></Option>"));

            Assert.Equal(isArchive, RestoreHelper.CreateRestoreJob(point, null).RestoreOption.IsArchive);
        }
    }
}
