/*
 * Adapts a backup job, wrapped in a UIRestoreData, into an item for the restore module's fish-eye
 * job list. Title, Description and the helper methods read through RestoreData. They fall back to
 * empty strings or null when IsValid reports missing data. Online jobs take their title from the
 * cloud storage type and their description from the stored user email. The item also carries UI
 * state for the restore flow: selection, password verification, the entered password, the chosen
 * backup id and its restore points. DisposableFishEyeJobItem adds an IDisposable surface over the
 * same data.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;

using BackItUp.Modules.Restore.Controls.FishEyeControl;

using BIUCore.Models;

using LocalFileRestore;

using Utilities.Common;

namespace BackItUp.Modules.Restore.Models
{
    /// <summary>
    /// FishEyeJobItem
    /// </summary>
    public class FishEyeJobItem : IFishEyeItem
    {
        #region IFishEyeItem Members

        /// <summary>  
        /// Property changed notify event.  
        /// </summary>  
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (null != handler)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Title
        /// </summary>
        public string Title
        {
            get
            {
                // This check comes first because every later branch dereferences RestoreData.Data.
                if (!IsValid())
                {
                    return string.Empty;
                }

                if (GetJobTarget() == JobTarget.Online)
                {
                    // The cast cannot yield null here. UIRestoreData.GetJobTarget returns Online
                    // only for a Backup-type job whose Data is a BackupJob.
                    BackupJob backupJob = this.RestoreData.Data as BackupJob;
                    string displayTitle = string.Empty;

                    // None uses a generic online-backups title. The three named clouds put their
                    // storage name into the [STORAGE_NAME] placeholder; for example, Google gives
                    // the common string with Google Drive in it. Any other target returns an empty
                    // title.
                    switch (backupJob.ExtendJobTarget.OnlineTarget)
                    {
                        case OnlineTarget.None:
                            displayTitle = ResourceProvider.LoadString("IDS_ONLINE_BACKUPS");
                            break;
                        case OnlineTarget.Google:
                            displayTitle = ResourceProvider.LoadString("IDS_ONLINE_BACKUPS_COMMON").Replace("[STORAGE_NAME]", "Google Drive");
                            break;
                        case OnlineTarget.Amazon:
                            displayTitle = ResourceProvider.LoadString("IDS_ONLINE_BACKUPS_COMMON").Replace("[STORAGE_NAME]", "Amazon Cloud Drive");
                            break;
                        case OnlineTarget.Microsoft:
                            displayTitle = ResourceProvider.LoadString("IDS_ONLINE_BACKUPS_COMMON").Replace("[STORAGE_NAME]", "Microsoft OneDrive");
                            break;
                    }

                    return displayTitle;
                }

                // Local and other non-online jobs show the job name as stored.
                return this.RestoreData.JobName;
            }
        }

        /// <summary>
        /// Description
        /// </summary>
        public string Description
        {
            get
            {
                if (!IsValid())
                {
                    return string.Empty;
                }

                // Online Job
                if (GetJobTarget() == JobTarget.Online)
                {
                    // Never change email for one online-job, so can get the info from JobOption.OnlineUserEmail
                    BackupJob job = RestoreData.Data as BackupJob;
                    return job.Option.OnlineUserEmail;
                }

                // The last-run time is shown first. When formatting it gives null or empty, the
                // creation time is used instead, and the result may still be empty.
                string timeStr = RestoreData.Data.GetFormattedTime(RestoreData.Data.LastRunTime);
                if (string.IsNullOrEmpty(timeStr))
                { 
                    timeStr = RestoreData.Data.GetFormattedTime(RestoreData.Data.CreatedTime); 
                }
                
                return timeStr;
            }
        }

        /// <summary>
        /// FishEyeOptionItems
        /// </summary>
        public ObservableCollection<IFishEyeItemOption> FishEyeOptionItems { get; private set; }

        /// <summary>
        /// IsEnableOption
        /// </summary>
        private bool _isEnableOption = true;
        public bool IsEnableOption
        {
            get
            {
                return _isEnableOption;
            }
            set
            {
                // Only a real change raises the notification and updates the children. Setting the
                // same value twice therefore does not reassign every option's IsEnabled.
                if (_isEnableOption != value)
                {
                    _isEnableOption = value;
                    OnPropertyChanged("IsEnableOption");
                    // Update IsEnabled of children options too.
                    if (FishEyeOptionItems != null && FishEyeOptionItems.Count > 0)
                        foreach (IFishEyeItemOption option in FishEyeOptionItems)
                            option.IsEnabled = value;
                }
            }
        }
        #endregion

        #region Custom Properties

        private bool isPasswordVerified = false;
        /// <summary>
        /// Check if the password of this job has been verified.
        /// </summary>
        public bool IsPasswordVerified
        {
            get
            {
                return isPasswordVerified;
            }
            set
            {
                isPasswordVerified = value;
                this.OnPropertyChanged("IsPasswordVerified");
            }
        }

        private bool isSelected = false;
        /// <summary>
        /// bool
        /// </summary>
        public bool IsSelected
        {
            get
            {
                return isSelected;
            }
            set
            {
                isSelected = value;
                this.OnPropertyChanged("IsSelected");
            }
        }

        /// <summary>
        /// The list starts empty, and the BackupJob constructor keeps it that way. The
        /// UIRestoreData constructor replaces it with a copy of that data's RestorePoints.
        /// </summary>
        private ObservableCollection<UIRestorepointData> restorePointList = new ObservableCollection<UIRestorepointData>();
        /// <summary>
        /// UIRestorepointData List
        /// </summary>
        public ObservableCollection<UIRestorepointData> RestorePointList
        {
            get
            {
                return restorePointList;
            }
            set
            {
                // Replacing the whole collection raises RestorePointList so bindings move to the
                // new instance. Changes inside the collection are announced by the
                // ObservableCollection itself.
                restorePointList = value;
                this.OnPropertyChanged("RestorePointList");
            }
        }

        /// <summary>
        /// UserPassword
        /// </summary>
        public string UserPassword { get; set; }

        /// <summary>
        /// User selected backup uuid.
        /// </summary>
        public string BackupGuidSelection { get; set; }

        public FishEyeAction Action
        {
            get
            {
                if (!IsValid())
                {
                    // An item without data throws instead of returning an action. With data, the
                    // action is always ReviewFileBackup.
                    throw new ArgumentNullException("Should not be null.");
                }
                return FishEyeAction.ReviewFileBackup;
            }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// If CreateParser returns null for a job that is not online, the UIRestoreData constructor
        /// throws NullReferenceException. RestorePointList keeps its empty default on this path.
        /// </summary>
        public FishEyeJobItem(BackupJob jobData)
        {
            if (jobData == null)
                throw new ArgumentNullException("Can't be null for FishEyeJobItem constructor.");
            // An online job may come without a job file; a local one is read through its file's parser.
            this.RestoreData = new UIRestoreData(jobData, DataFileParser.CreateParser(jobData.JobFilePath));
        }
        #endregion

        #region Properties
        public string ID
        {
            get
            {
                // This throws NullReferenceException when RestoreData is null. Otherwise it
                // returns the job's JobID, which UIRestoreData may have filled from an MD5 of the
                // job file path.
                return RestoreData.ID;
            }
        }
        
        /// <summary>
        /// UIRestoreData
        /// </summary>
        public UIRestoreData RestoreData { get; protected set; }
        
        public FishEyeJobItem(UIRestoreData uiRestoreData)
        {
            this.RestoreData = uiRestoreData;
            // A null argument fails here at uiRestoreData.RestorePoints. The new
            // ObservableCollection copies the elements, so later adds or removes on either list do
            // not show in the other.
            this.RestorePointList = new ObservableCollection<UIRestorepointData>(uiRestoreData.RestorePoints);
        }
        #endregion
        
        #region Methods

        /// <summary>
        /// Get JobTarget
        /// </summary>
        /// <returns></returns>
        public JobTarget GetJobTarget()
        {
            // With no RestoreData the job counts as Local, so callers that compare with Online
            // take their local branches.
            if(RestoreData == null)
            {
                return JobTarget.Local;
            }

            return RestoreData.GetJobTarget();
        }

        /// <summary>
        /// Get Email credential;
        /// </summary>
        /// <returns></returns>
        public string GetCloudEmail()
        {
              string email = string.Empty;
    
            if (GetJobTarget() == JobTarget.Online)
            {
                // Reads the email stored in the job options. A non-online job, or data that is not
                // a BackupJob, gives an empty string.
                BackupJob backupJob = RestoreData.Data as BackupJob;
                if (backupJob != null)
                {
                    email = backupJob.Option.OnlineUserEmail;
                }
            }

            return email;
        }

        /// <summary>
        /// Check if this job is valid.
        /// </summary>
        /// <returns>bool</returns>
        public bool IsValid()
        {
            // Title, Description, GetBackupJob and Action call this before touching
            // RestoreData.Data. The first three return empty values when it is false, and Action
            // throws.
            if (RestoreData == null || RestoreData.Data == null)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Source Version　!EBP_Version3.0(BackItUp2012) && !EBP_Version4.0(BackItUp2013)
        /// </summary>
        /// <returns></returns>
        public BackupJob GetBackupJob()
        {
            BackupJob backupJob = null;

            if (!IsValid())
            {
                return backupJob;
            }

             // Jobs whose parser reports EBP_Version3_0 or EBP_Version4_0 return null. Online jobs
             // without a parser report Unknown and do get their BackupJob. Data that is not a
             // BackupJob also gives null.
             if (RestoreData.Version != DataVersion.EBP_Version3_0 && RestoreData.Version != DataVersion.EBP_Version4_0)
             {
                 backupJob = RestoreData.Data as BackupJob;
             }

             return backupJob;
        }

       #endregion
    }

    /// <summary>
    /// DisposableFishEyeJobItem
    /// </summary>
    public class DisposableFishEyeJobItem : FishEyeJobItem, IDisposable
    {
        #region Constructor
        /// <summary>
        /// Default constructor
        /// </summary>
        public DisposableFishEyeJobItem(BackupJob jobData)
            : base(jobData)
        { }
        #endregion

        #region IDisposable
        /// <summary>
        /// Dispose the FishEyeJobItem instance.
        /// </summary>
        public void Dispose()
        {
            // Dispose only suppresses finalization; RestoreData and its parser are left as they
            // are.
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
