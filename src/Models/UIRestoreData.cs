using System;
using System.Collections.Generic;

using BIUCore.Models;

using LocalFileRestore;

using Utilities.Common;


namespace BackItUp.Modules.Restore.Models
{
    /// <summary>
    /// Model to wrap all data which UI need to show and record.
    /// </summary>
    public class UIRestoreData
    {
        #region Properties

        /// <summary>
        /// Job type Job
        /// </summary>
        public Job Data { get; private set; }

        /// <summary>
        /// Job ID
        /// </summary>
        public string ID
        {
            // Data is set only by the constructors, and both reject a null job, so this is safe
            // for any constructed instance.
            get
            {
                return Data.JobID;
            }
        }

        /// <summary>
        /// Job name
        /// </summary>
        public string JobName
        {
            get
            {
                return Data.JobName;
            }
        }        

        /// <summary>
        /// RestoreOption
        /// </summary>
        public BackupOption Option
        {
            get
            {
                BackupOption options = null;
                // Only Backup and DriveArchive jobs carry an option. Other types, or data of an
                // unexpected class, give null.
                switch (Data.Type)
                {
                    case JobType.Backup:
                        {
                            BackupJob backup = this.Data as BackupJob;
                            if (backup != null)
                            {
                                options = backup.Option;
                            }
                        }
                        break;
                    case JobType.DriveArchive:
                        {
                            DriveBackupJob backup = this.Data as DriveBackupJob;
                            if (backup != null)
                            {
                                options = backup.Option;
                            }
                        }
                        break;
                }

                return options;
            }
        }

        /// <summary>
        /// For showing old local jobs (e.g. BackItUp 2012 and 2013 local job), this version is DataVersion.EBP_Version3_0.
        /// </summary>
        public DataVersion Version
        {
            get
            {
                // Online jobs may be built without a parser; they then report Unknown.
                if (this.Parser == null)
                {
                    return DataVersion.Unknown;
                }
                return Parser.DataVer;
            }
        }

        /// <summary>
        /// Parser
        /// </summary>
        public BaseNbiFileParser Parser { get; private set; }

        /// <summary>
        /// Current displaying restore point.
        /// In backup set browse case, this represents current select backup set.
        /// </summary>
        public DriveItem SelectedDrive { get; set; }
        #endregion
        #region Restore Points
        /// <summary>
        /// The setter accepts any list. Assigning null here makes the FishEyeJobItem constructor
        /// throw when it copies the points.
        /// </summary>
        IList<UIRestorepointData> restorePoints = new List<UIRestorepointData>();
        public IList<UIRestorepointData> RestorePoints
        {
            get
            {
                return restorePoints;
            }
            set
            {
                restorePoints = value;
            }
        }
        #endregion

        #region Constructors

        /// <summary>
        /// Construct UIRestoreData.
        /// </summary>
        /// <param name="parser">The NBI file Parser</param>
        public UIRestoreData(BaseNbiFileParser parser)
        {
            this.Parser = parser;

            if (this.Parser == null)
            {
                throw new NullReferenceException("BaseNbiFileParser is NULL!");
            }

            // Not need to check if the Parser.JobStepGroups.Length > 0. Not every job has source data, e.g. the restore point will be invalid if it has no source steps.
            this.Data = parser.LoadJob();

            // Make sure the job is be loaded successfuly.
            if (this.Data == null)
            {
                throw new NullReferenceException("Job is NULL!");
            }            

            // A path already stored in the job takes precedence over the parser's file path.
            if (string.IsNullOrEmpty(this.Data.JobFilePath))
            {
                this.Data.JobFilePath = this.Parser.FilePath;
            }

            // Generate the job ID from the MD5 hash of the job data path
            if (string.IsNullOrEmpty(this.Data.JobID) && !string.IsNullOrEmpty(this.Data.JobFilePath))
            {
                // The ID is derived only when the job has none, so an existing JobID is kept. An
                // empty hash result leaves JobID empty.
                string md5 = MD5.FromString(this.Data.JobFilePath);
                if (!string.IsNullOrEmpty(md5))
                {
                    this.Data.JobID = md5;
                }
            }
        }

        /// <summary>
        /// Construct UIRestoreData
        /// </summary>
        /// <param name="job">The data of job.It can be null</param>
        /// <param name="parser">The NBI file Parser.It can be null</param>
        public UIRestoreData(Job job, BaseNbiFileParser parser)
        {
            this.Data = job;
            if (this.Data == null)
            {
                throw new NullReferenceException("Job is NULL!");
            }

            this.Parser = parser;
            // Only online jobs may come without a parser. Without one, JobFilePath is not filled
            // in, so the ID is derived only if the job already has a path.
            if (this.Parser == null && this.GetJobTarget() != JobTarget.Online)
            {
                throw new NullReferenceException("BaseNbiFileParser is NULL and JobTarget doesn't Onlie!");
            }

            if (this.Parser != null && string.IsNullOrEmpty(this.Data.JobFilePath))
            {
                this.Data.JobFilePath = this.Parser.FilePath;
            }

            // Generate the job ID from the MD5 hash of the job data path
            if (string.IsNullOrEmpty(this.Data.JobID) && !string.IsNullOrEmpty(this.Data.JobFilePath))
            {
                string md5 = MD5.FromString(this.Data.JobFilePath);
                if (!string.IsNullOrEmpty(md5))
                {
                    this.Data.JobID = md5;
                }
            }
        }
        #endregion

        #region Method

        /// <summary>
        /// Only Backup jobs can be anything other than Local. Every other job type reports Local.
        /// </summary>
        public JobTarget GetJobTarget()
        {
            JobTarget target = JobTarget.Local;
            switch (this.Data.Type)
            {
                case JobType.Backup:
                    BackupJob backup = Data as BackupJob;
                    // Data of type Backup that is not a BackupJob instance is treated as Local.
                    target = backup == null ? JobTarget.Local : backup.JobTarget;
                    break;
            }

            return target;
        }

        public string GetCloudEmail()
        {
            string email = string.Empty;

            switch (this.Data.Type)
            {
                case JobType.Backup:
                    if (GetJobTarget() == JobTarget.Online)
                    {
                        BackupJob backup = Data as BackupJob;
                        if (backup != null && backup.JobTarget == JobTarget.Online)
                        {
                            // CloudUser must be set on online backup jobs, because it is used here
                            // without a null check.
                            email = backup.CloudUser.Email;
                        }
                    }
                    break;
            }

            return email;
        }

        public BackupJob GetBackupJob()
        {
            switch (this.Data.Type)
            {
                case JobType.Backup:
                    // Returns null when Backup-typed data is not a BackupJob. Unlike
                    // FishEyeJobItem.GetBackupJob, there is no version filter.
                    return Data as BackupJob;
            }

            return null;
        }

        #endregion
    }

    /// <summary>
    /// UIRestorepointData
    /// </summary>
    public class UIRestorepointData : UIRestoreData
    {
        /// <summary>
        /// Get last run time of this job option.
        /// </summary>
        public DateTime LastRunTime
        {
            get
            {
                return this.Data.LastRunTime;
            }
        }

        #region Constructors

        /// <summary>
        /// Construct UIRestorepointData
        /// </summary>
        /// <param name="parser">The NBI file Parser.It can't be null</param>
        public UIRestorepointData(BaseNbiFileParser parser)
            : base(parser)
        { }

        /// <summary>
        /// Construct UIRestorepointData
        /// </summary>
        /// <param name="data">Job data,It can't be null</param>
        /// <param name="parser">Job parser.It can be null</param>
        public UIRestorepointData(Job data, BaseNbiFileParser parser)
            : base(data, parser)
        { }
        #endregion
    }
}
