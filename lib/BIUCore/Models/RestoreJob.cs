using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace BIUCore.Models
{
    /// <summary>
    /// A restore of files from a restore point, run by DataManager.UIJobManagerInstance.
    /// </summary>
    public class RestoreJob : Job
    {
        public RestoreJob()
        {
            Type = JobType.Restore;
            JobStatus = new JobStatus();
            SelectedFileList = new List<RestoreFile>();
        }

        public bool IsActived { get; set; }

        /// <summary>
        /// The JobID of the backup job restored from.
        /// </summary>
        public string BackupJobID { get; set; }

        /// <summary>
        /// The files and folders to restore, relative to the restore point's data folder.
        /// </summary>
        public List<RestoreFile> SelectedFileList { get; set; }

        public string BackupArchivePath { get; set; }

        public string BackupTarget { get; set; }

        public RestoreOption RestoreOption { get; set; }

        public ExtendJobTarget ExtendJobTarget { get; set; }

        public bool IsOldFormatVersion { get; set; }

        public JobTarget JobTarget { get; set; }

        /// <summary>
        /// The job file of the restore point; its data folder is beside it.
        /// </summary>
        public string NbiFilePath { get; set; }

        /// <summary>
        /// The restore point's data folder; when empty, the folder beside NbiFilePath is used.
        /// </summary>
        public string NbixFilePath { get; set; }

        public bool IsDriveBackup { get; set; }

        /// <summary>
        /// The drive restored by a drive backup restore.
        /// </summary>
        public DriveItem SelectedDriveItem { get; set; }

        /// <summary>
        /// The folder to restore to; empty restores to the original place.
        /// </summary>
        public string TargetPath { get; set; }

        public JobStatus JobStatus { get; private set; }

        /// <summary>
        /// True while the job runs.
        /// </summary>
        public bool GetIsJobRealRunning()
        {
            return JobStatus.IsRunning;
        }
    }

    /// <summary>
    /// Options of a restore.
    /// </summary>
    public class RestoreOption
    {
        public ConflictOption ConflictOpt { get; set; }

        public bool IsArchive { get; set; }

        public string OnlineUserEmail { get; set; }

        public CompressLevel CompressLevel { get; set; }

        public bool IsNeedPassword { get; set; }

        public string Password { get; set; }
    }

    /// <summary>
    /// One file or folder to restore.
    /// </summary>
    public class RestoreFile
    {
        /// <summary>
        /// The path relative to the restore point's data folder (e.g. "C\Users\a.txt").
        /// </summary>
        public string FilePath { get; set; }

        /// <summary>
        /// The cloud path of an online file.
        /// </summary>
        public string RelatedPath { get; set; }
    }

    /// <summary>
    /// The running state of a restore job.
    /// </summary>
    public class JobStatus : INotifyPropertyChanged
    {
        private int totalCount;
        private int processedCount;
        private double remainingTime;

        public event PropertyChangedEventHandler PropertyChanged;

        public event EventHandler<JobStatusChangedEventArgs> JobStartEventHandler;

        public event EventHandler<JobStatusChangedEventArgs> JobEndEventHandler;

        /// <summary>
        /// The number of files to restore.
        /// </summary>
        public int TotalCount
        {
            get { return totalCount; }
            set { totalCount = value; OnPropertyChanged("TotalCount"); }
        }

        /// <summary>
        /// The number of files handled so far (restored or skipped).
        /// </summary>
        public int ProcessedCount
        {
            get { return processedCount; }
            set { processedCount = value; OnPropertyChanged("ProcessedCount"); }
        }

        public bool IsRunning { get; set; }

        /// <summary>
        /// After the end: true when every file was handled without error and the job was not
        /// stopped.
        /// </summary>
        public bool IsSucceeded { get; set; }

        /// <summary>
        /// The seconds the running job is expected to take still.
        /// </summary>
        public double RemainingTime
        {
            get { return remainingTime; }
            set { remainingTime = value; OnPropertyChanged("RemainingTime"); }
        }

        internal void RaiseJobStart()
        {
            var handler = JobStartEventHandler;
            if (handler != null)
            {
                handler(this, new JobStatusChangedEventArgs());
            }
        }

        internal void RaiseJobEnd()
        {
            var handler = JobEndEventHandler;
            if (handler != null)
            {
                handler(this, new JobStatusChangedEventArgs());
            }
        }

        private void OnPropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }

    /// <summary>
    /// Arguments of the job start and end events.
    /// </summary>
    public class JobStatusChangedEventArgs : EventArgs
    {
    }

    /// <summary>
    /// One backup job with all its restore points.
    /// </summary>
    public class RestorePoint
    {
        /// <summary>
        /// The newest restore point's job.
        /// </summary>
        public BackupJob BackupJob { get; set; }

        /// <summary>
        /// Every restore point's job, oldest first.
        /// </summary>
        public IList<BackupJob> RestorePointList { get; set; }
    }
}
