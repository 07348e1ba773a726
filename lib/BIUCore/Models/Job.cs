using System;
using System.Globalization;
using System.Xml.Serialization;
using LocalFileRestore;
using Utilities.Common;

namespace BIUCore.Models
{
    /// <summary>
    /// A job of the program. Backup jobs are read from job files (*.nbi); JobID, JobFilePath and
    /// Type are not stored in the file.
    /// </summary>
    public abstract class Job
    {
        /// <summary>
        /// Creates an empty job of the given type (null for an unknown type).
        /// </summary>
        public static Job CreateNewJob(JobType type)
        {
            switch (type)
            {
                case JobType.Backup:
                    return new BackupJob();
                case JobType.DriveArchive:
                    return new DriveBackupJob();
                case JobType.Restore:
                    return new RestoreJob();
                default:
                    return null;
            }
        }

        [XmlIgnore]
        public string JobID { get; set; }

        public string JobName { get; set; }

        [XmlIgnore]
        public JobType Type { get; set; }

        /// <summary>
        /// The job file the job was read from.
        /// </summary>
        [XmlIgnore]
        public string JobFilePath { get; set; }

        public DateTime LastRunTime { get; set; }

        public DateTime CreatedTime { get; set; }

        public int OldVersionNumber { get; set; }

        /// <summary>
        /// A short local date and time ("g" format of the current culture); empty for
        /// DateTime.MinValue.
        /// </summary>
        public string GetFormattedTime(DateTime time)
        {
            if (time == DateTime.MinValue)
            {
                return string.Empty;
            }
            return time.ToString("g", CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Checks password against the hash stored in option; a job that needs no password
        /// accepts any. When right, option.Password is set to password. Every data version stores
        /// the same hash, so version does not change the check.
        /// </summary>
        public bool IsCorrectPassword(string password, BackupOption option, DataVersion version)
        {
            if (option == null)
            {
                return true;
            }

            bool isCorrect = !option.IsNeedPassword
                || string.Equals(MD5.FromString(password), option.PasswordHash, StringComparison.OrdinalIgnoreCase);

            if (isCorrect)
            {
                option.Password = password;
            }
            return isCorrect;
        }
    }

    /// <summary>
    /// A backup job: one job file per restore point.
    /// </summary>
    public class BackupJob : Job
    {
        public BackupJob()
        {
            Type = JobType.Backup;
            Option = new BackupOption();
            ExtendJobTarget = new ExtendJobTarget();
            CloudUser = new CloudUser();
            LastBackupFile = new BackupFile();
        }

        public BackupOption Option { get; set; }

        public JobTarget JobTarget { get; set; }

        public ExtendJobTarget ExtendJobTarget { get; set; }

        public CloudUser CloudUser { get; set; }

        /// <summary>
        /// The folder the backup was written to.
        /// </summary>
        public string TargetPath { get; set; }

        /// <summary>
        /// Set on load: its NbixFilePath is the restore point's data folder.
        /// </summary>
        [XmlIgnore]
        public BackupFile LastBackupFile { get; set; }

        public bool IsOldFormatVersion { get; set; }
    }

    /// <summary>
    /// A backup of whole drives; its data folder holds one folder per drive letter.
    /// </summary>
    public class DriveBackupJob : BackupJob
    {
        public DriveBackupJob()
        {
            Type = JobType.DriveArchive;
            DriveList = new System.Collections.Generic.List<DriveItem>();
        }

        public System.Collections.Generic.List<DriveItem> DriveList { get; set; }
    }

    /// <summary>
    /// The data of one restore point.
    /// </summary>
    public class BackupFile
    {
        /// <summary>
        /// The restore point's data folder.
        /// </summary>
        public string NbixFilePath { get; set; }
    }

    /// <summary>
    /// A backed-up drive.
    /// </summary>
    public class DriveItem
    {
        /// <summary>
        /// The drive letter, e.g. "C".
        /// </summary>
        public string Letter { get; set; }
    }

    /// <summary>
    /// The cloud account of an online job.
    /// </summary>
    public class CloudUser
    {
        public string Email { get; set; }
    }

    /// <summary>
    /// More about a job's target.
    /// </summary>
    public class ExtendJobTarget
    {
        public bool IsCopyBackup { get; set; }

        public OnlineTarget OnlineTarget { get; set; }
    }

    /// <summary>
    /// Options of a backup job. The file stores PasswordHash, never the password.
    /// </summary>
    public class BackupOption
    {
        public string OnlineUserEmail { get; set; }

        public CompressLevel CompressLevel { get; set; }

        public bool IsNeedPassword { get; set; }

        /// <summary>
        /// The password once verified (see Job.IsCorrectPassword); not stored in the file.
        /// </summary>
        [XmlIgnore]
        public string Password { get; set; }

        /// <summary>
        /// Utilities.Common.MD5.FromString of the password.
        /// </summary>
        public string PasswordHash { get; set; }
    }
}
