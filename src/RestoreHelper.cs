/*
 * Builds a restore job from a restore point chosen in the UI and the files picked for restore.
 * CreateRestoreJob dispatches on the point's data version to one builder per format. Each builder
 * checks the type of the point's job data, asks Job.CreateNewJob for a restore job, and fills it
 * from the backup job's target, options and job file paths. Every builder calls
 * FillCommonProperties, which stamps the time, copies identity fields, appends the selected files
 * and makes sure RestoreOption and ExtendJobTarget exist. Where a builder sets a field before that
 * call, the call may overwrite it, so the order of steps decides which value wins.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Windows;
using BIUCore.Models;
using System.IO;
using Utilities;

using BackItUp.Modules.Restore.Models;
using LocalFileRestore;

namespace BackItUp.Modules.Restore
{
    class RestoreHelper
    {
        /// <summary>
        /// Returns null for DataVersion.Unknown, for any version not listed, and whenever the
        /// chosen builder rejects the point's data, so callers must check the result.
        /// </summary>
        internal static BIUCore.Models.RestoreJob CreateRestoreJob(UIRestorepointData uiRestorepointData, IList<BIUCore.Models.RestoreFile> pathsToRestore)
        {
            BIUCore.Models.RestoreJob restoreJob = null;

            switch (uiRestorepointData.Version)
            {
                case DataVersion.Unknown:
                    restoreJob = null;
                    break;
                case DataVersion.Rework:
                    restoreJob = CreateReworkRestoreJob(uiRestorepointData, pathsToRestore);
                    break;
                case DataVersion.OldStructFormat:
                    restoreJob = CreateOldStructFormatRestoreJob(uiRestorepointData, pathsToRestore);
                    break;
                case DataVersion.DriveBackup:
                    restoreJob = CreateDriveBackupRestoreJob(uiRestorepointData, pathsToRestore);
                    break;
                case DataVersion.CurrentFormat:
                    restoreJob = CreateCurrentRestoreJob(uiRestorepointData, pathsToRestore);
                    break;
                case DataVersion.BackupCatalog:
                    restoreJob = CreateBackupCatalogRestoreJob(uiRestorepointData, pathsToRestore);
                    break;                
                default:
                    break;
            }

            return restoreJob;
        }

        /// <summary>
        /// Shared fill step for every builder, and it returns without change on a null job. The
        /// chosen files are appended to SelectedFileList, not swapped in, so entries already there
        /// stay. A null file list adds nothing.
        /// </summary>
        private static void FillCommonProperties(BIUCore.Models.RestoreJob outRestoreJob, UIRestorepointData uiRestorepointData, IList<BIUCore.Models.RestoreFile> pathsToRestore)
        {
            if (outRestoreJob == null)
                return;

            // Local time of creation.
            outRestoreJob.CreatedTime = DateTime.Now;
            outRestoreJob.IsActived = true;

            #region //Restore information

            // These come from the point's job data. Builders may overwrite OldVersionNumber
            // afterwards, as the old struct builder does.
            outRestoreJob.BackupJobID = uiRestorepointData.Data.JobID;
            outRestoreJob.JobName = uiRestorepointData.Data.JobName;
            outRestoreJob.OldVersionNumber = uiRestorepointData.Data.OldVersionNumber;

            #endregion //Restore information

            if (outRestoreJob.SelectedFileList == null)
                outRestoreJob.SelectedFileList = new List<RestoreFile>();

            if (pathsToRestore != null)
            {
                foreach (var item in pathsToRestore)
                {
                    outRestoreJob.SelectedFileList.Add(item);
                }
            }

            #region //FilePath

            // Only when the point has a parser: the archive path becomes the parser's data folder.
            // If the data file is found next to the job file, BackupTarget is also set to that
            // folder, replacing whatever the builder set before this call.
            if (uiRestorepointData.Parser != null)
            {
                #region // Non Local Online Restore

                string dataFilePath = uiRestorepointData.Parser.DataFolder;
                outRestoreJob.BackupArchivePath = dataFilePath;
                if (uiRestorepointData.Parser.IsDataFileExistedInSameFolder(uiRestorepointData.Data.JobFilePath))
                {
                    outRestoreJob.BackupTarget = dataFilePath;
                }
                else if (uiRestorepointData.Parser.IsDataFileExistedInSameFolder(uiRestorepointData.Data.JobFilePath))
                {
                    outRestoreJob.BackupTarget = dataFilePath;
                }

                #endregion // Non Local Online Restore
            }
            #endregion //FilePath

            #region //Restore Option

            if (outRestoreJob.RestoreOption == null)
                outRestoreJob.RestoreOption = new RestoreOption();

            // Conflicts are set to overwrite here, whatever the new job held, and no builder in
            // this file changes it afterwards.
            outRestoreJob.RestoreOption.ConflictOpt = ConflictOption.Overwrite;

            // Created only when missing, so the Rework builder can write into it without its own
            // null check.
            if (outRestoreJob.ExtendJobTarget == null)
                outRestoreJob.ExtendJobTarget = new ExtendJobTarget();

            #endregion //Restore Option
        }

        /// <summary>
        /// Builder for the Rework format, returning null when the point's data is not a BackupJob
        /// or is null. It marks the job as not the old format and restores into the user data
        /// directory. The job file path is cleared and only the last backup's index path is kept.
        /// </summary>
        internal static BIUCore.Models.RestoreJob CreateReworkRestoreJob(UIRestorepointData uiRestorepointData, IList<BIUCore.Models.RestoreFile> pathsToRestore)
        {
            if (uiRestorepointData.Data as BIUCore.Models.BackupJob == null)
                return null;

            BackupJob job = uiRestorepointData.Data as BackupJob;
            RestoreJob outRestoreJob = BIUCore.Models.Job.CreateNewJob(JobType.Restore) as RestoreJob;

            #region //BackupTarget

            // Set before FillCommonProperties, so a parser that finds the data file next to the
            // job file replaces this with its data folder.
            outRestoreJob.BackupTarget = job.TargetPath;

            #endregion //BackupTarget

            FillCommonProperties(outRestoreJob, uiRestorepointData, pathsToRestore);

            outRestoreJob.IsOldFormatVersion = false;

            #region //Job target

            outRestoreJob.JobTarget = JobTarget.UserDataDirectory;

            #endregion //Job target

            #region //Restore Option

            // Set before the option check, so a job with no Option still gets IsArchive true and
            // an empty e-mail. The other builders leave these untouched in that case.
            outRestoreJob.RestoreOption.IsArchive = true;
            outRestoreJob.RestoreOption.OnlineUserEmail = string.Empty;
            if (job.Option != null)
            {
                outRestoreJob.RestoreOption.CompressLevel = job.Option.CompressLevel;
                outRestoreJob.RestoreOption.IsNeedPassword = job.Option.IsNeedPassword;
                outRestoreJob.RestoreOption.Password = job.Option.Password;
                // These two levels mark the restore as non-archive, and any other level keeps the
                // true set above. For example, CompressLevel.MirrorImage gives IsArchive false.
                if (job.Option.CompressLevel == CompressLevel.Direct
                    || job.Option.CompressLevel == CompressLevel.MirrorImage)
                {
                    outRestoreJob.RestoreOption.IsArchive = false;
                }
            }           

            #endregion //Restore Option

            #region //ExtendJobTarget

            // Only the copy flag and the online target are copied into the object
            // FillCommonProperties made. Its other fields keep their defaults.
            if (job.ExtendJobTarget != null)
            {
                outRestoreJob.ExtendJobTarget.IsCopyBackup = job.ExtendJobTarget.IsCopyBackup;
                outRestoreJob.ExtendJobTarget.OnlineTarget = job.ExtendJobTarget.OnlineTarget;
            }

            #endregion //ExtendJobTarget

            outRestoreJob.NbiFilePath = null;
            outRestoreJob.NbixFilePath = job.LastBackupFile.NbixFilePath;


            return outRestoreJob;
        }

        /// <summary>
        /// Builder for the old struct format, returning null unless the data is a BackupJob. It
        /// keeps the job's own target directory and points at the job file, with no index path.
        /// </summary>
        internal static BIUCore.Models.RestoreJob CreateOldStructFormatRestoreJob(UIRestorepointData uiRestorepointData, IList<BIUCore.Models.RestoreFile> pathsToRestore)
        {
            if (uiRestorepointData.Data as BIUCore.Models.BackupJob == null)
                return null;

            BackupJob job = uiRestorepointData.Data as BackupJob;
            RestoreJob outRestoreJob = BIUCore.Models.Job.CreateNewJob(JobType.Restore) as RestoreJob;

            #region //BackupTarget
            
            outRestoreJob.BackupTarget = job.TargetPath;

            #endregion //BackupTarget

            FillCommonProperties(outRestoreJob, uiRestorepointData, pathsToRestore);

            outRestoreJob.JobTarget = job.JobTarget;

            outRestoreJob.IsOldFormatVersion = true;
            // IsOldFormatVersion was just set true, so this always stores Version1_5, overwriting
            // the number FillCommonProperties copied from the data.
            outRestoreJob.OldVersionNumber = outRestoreJob.IsOldFormatVersion ? (int)JobVersionNumber.Version1_5 : (int)JobVersionNumber.Unknown;

            #region //Restore Option

            // With no Option on the job, RestoreOption keeps what the new job and
            // FillCommonProperties gave it.
            if (job.Option != null)
            {
                outRestoreJob.RestoreOption.IsArchive = true;
                outRestoreJob.RestoreOption.OnlineUserEmail = string.Empty;
                outRestoreJob.RestoreOption.CompressLevel = job.Option.CompressLevel;
                outRestoreJob.RestoreOption.IsNeedPassword = job.Option.IsNeedPassword;
                outRestoreJob.RestoreOption.Password = job.Option.Password;
                if (job.Option.CompressLevel == CompressLevel.Direct
                 || job.Option.CompressLevel == CompressLevel.MirrorImage)
                {
                    outRestoreJob.RestoreOption.IsArchive = false;
                }                
            }            

            #endregion //Restore Option            

            outRestoreJob.NbiFilePath = job.JobFilePath;
            outRestoreJob.NbixFilePath = null;

            return outRestoreJob;
        }

        /// <summary>
        /// Builder for drive backups. It needs the data to be a DriveBackupJob rather than a
        /// BackupJob and returns null otherwise. It carries the drive picked in the UI and restores
        /// into the user data directory.
        /// </summary>
        internal static BIUCore.Models.RestoreJob CreateDriveBackupRestoreJob(UIRestorepointData uiRestorepointData, IList<BIUCore.Models.RestoreFile> pathsToRestore)
        {
            if (uiRestorepointData.Data as BIUCore.Models.DriveBackupJob == null)
                return null;

            DriveBackupJob job = uiRestorepointData.Data as DriveBackupJob;
            RestoreJob outRestoreJob = BIUCore.Models.Job.CreateNewJob(JobType.Restore) as RestoreJob;

            #region //BackupTarget

            outRestoreJob.BackupTarget = job.TargetPath;

            #endregion //BackupTarget

            FillCommonProperties(outRestoreJob, uiRestorepointData, pathsToRestore);

            outRestoreJob.IsOldFormatVersion = true;
            outRestoreJob.IsDriveBackup = true;
            outRestoreJob.SelectedDriveItem = uiRestorepointData.SelectedDrive;
            outRestoreJob.JobTarget = JobTarget.UserDataDirectory;

            #region //Restore Option

            if (job.Option != null)
            {
                outRestoreJob.RestoreOption.IsArchive = true;
                outRestoreJob.RestoreOption.OnlineUserEmail = string.Empty;
                outRestoreJob.RestoreOption.CompressLevel = job.Option.CompressLevel;
                outRestoreJob.RestoreOption.IsNeedPassword = job.Option.IsNeedPassword;
                outRestoreJob.RestoreOption.Password = job.Option.Password;
                if (job.Option.CompressLevel == CompressLevel.Direct
                 || job.Option.CompressLevel == CompressLevel.MirrorImage)
                {
                    outRestoreJob.RestoreOption.IsArchive = false;
                }   
            }          

            #endregion //Restore Option

            outRestoreJob.NbiFilePath = job.JobFilePath;
            outRestoreJob.NbixFilePath = null;

            return outRestoreJob;
        }

        /// <summary>
        /// Builder for the current format. Unlike the others, it copies the version flags, extended
        /// target and job target straight from the job, and it keeps the online user e-mail.
        /// </summary>
        internal static BIUCore.Models.RestoreJob CreateCurrentRestoreJob(UIRestorepointData uiRestorepointData, IList<BIUCore.Models.RestoreFile> pathsToRestore)
        {
            if (uiRestorepointData.Data as BIUCore.Models.BackupJob == null)
                return null;

            BackupJob job = uiRestorepointData.Data as BackupJob;
            RestoreJob outRestoreJob = BIUCore.Models.Job.CreateNewJob(JobType.Restore) as RestoreJob;

            FillCommonProperties(outRestoreJob, uiRestorepointData, pathsToRestore);

            #region //BackupTarget

            // Set after FillCommonProperties, so here the job's target path always wins over the
            // parser's data folder, while BackupArchivePath still holds that folder.
            outRestoreJob.BackupTarget = job.TargetPath;

            #endregion //BackupTarget

            outRestoreJob.IsOldFormatVersion = job.IsOldFormatVersion;
            outRestoreJob.OldVersionNumber = job.OldVersionNumber;
            // Replaces the ExtendJobTarget that FillCommonProperties created, so a job without one
            // leaves the result holding null.
            outRestoreJob.ExtendJobTarget = job.ExtendJobTarget;
            outRestoreJob.JobTarget = job.JobTarget;

            #region //Restore Option
            if (job.Option != null)
            {
                outRestoreJob.RestoreOption.IsArchive = true;
                outRestoreJob.RestoreOption.OnlineUserEmail = job.Option.OnlineUserEmail;
                outRestoreJob.RestoreOption.CompressLevel = job.Option.CompressLevel;
                outRestoreJob.RestoreOption.IsNeedPassword = job.Option.IsNeedPassword;
                outRestoreJob.RestoreOption.Password = job.Option.Password;

                if (string.IsNullOrEmpty(job.Option.Password))
                {
                    outRestoreJob.RestoreOption.Password = job.Option.Password;
                }
                if (job.Option.CompressLevel == CompressLevel.Direct
                   || job.Option.CompressLevel == CompressLevel.MirrorImage)
                {
                    outRestoreJob.RestoreOption.IsArchive = false;
                }
            }
            #endregion //Restore Option

            outRestoreJob.NbiFilePath = job.JobFilePath;
            // Both the job file and the last backup's index path are kept, where each other
            // builder keeps only one of them.
            outRestoreJob.NbixFilePath = job.LastBackupFile.NbixFilePath;

            return outRestoreJob;
        }

        /// <summary>
        /// Builder for the backup catalog format, returning null unless the data is a BackupJob. It
        /// treats the job as old format, keeps the job's target directory and points at the job
        /// file only.
        /// </summary>
        internal static BIUCore.Models.RestoreJob CreateBackupCatalogRestoreJob(UIRestorepointData uiRestorepointData, IList<BIUCore.Models.RestoreFile> pathsToRestore)
        {
            if (uiRestorepointData.Data as BIUCore.Models.BackupJob == null)
                return null;

            BackupJob job = uiRestorepointData.Data as BackupJob;
            RestoreJob outRestoreJob = BIUCore.Models.Job.CreateNewJob(JobType.Restore) as RestoreJob;

            #region //BackupTarget

            outRestoreJob.BackupTarget = job.TargetPath;

            #endregion //BackupTarget

            FillCommonProperties(outRestoreJob, uiRestorepointData, pathsToRestore);

            outRestoreJob.IsOldFormatVersion = true;

            #region //RestoreOption
            if (outRestoreJob.RestoreOption == null)
                outRestoreJob.RestoreOption = new RestoreOption();
            #endregion //RestoreOption

            outRestoreJob.JobTarget = job.JobTarget;

            #region //Restore Option

            if (job.Option != null)
            {
                outRestoreJob.RestoreOption.IsArchive = true;
                outRestoreJob.RestoreOption.OnlineUserEmail = string.Empty;
                outRestoreJob.RestoreOption.CompressLevel = job.Option.CompressLevel;
                outRestoreJob.RestoreOption.IsNeedPassword = job.Option.IsNeedPassword;
                outRestoreJob.RestoreOption.Password = job.Option.Password;
                if (job.Option.CompressLevel == CompressLevel.Direct
                 || job.Option.CompressLevel == CompressLevel.MirrorImage)
                {
                    outRestoreJob.RestoreOption.IsArchive = false;
                }
            }            

            #endregion //Restore Option

            outRestoreJob.NbiFilePath = job.JobFilePath;
            outRestoreJob.NbixFilePath = null;

            return outRestoreJob;
        }


        /// <summary>
        /// Maps a file extension, lower-cased first, to whether it counts as a data file. Two
        /// extensions give true, and all others, listed or not, give false. For example,
        /// "Backup.NBA" gives true and "job.nbi" gives false.
        /// </summary>
        private static bool GetIsDataFileByExtensionName(string filepath)
        {
            bool bRet = false;
            // Check if file is NBA or NDA
            switch (Path.GetExtension(filepath).ToLower())
            {
                case ".nji":
                    bRet = false;
                    break;
                case ".nbi":
                    bRet = false;
                    break;
                case ".nba":
                    bRet = true;
                    break;
                case ".nda":
                    bRet = true;
                    break;
                case ".nco":
                    break;
            }
            return bRet;
        }

    }
}
