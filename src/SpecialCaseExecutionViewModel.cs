/*
 * Drives the restore screen shown for special cases: no usable backup data, no local backup jobs,
 * or a blocked online job. Prism navigation calls OnNavigatedTo with a SpecialCase and an optional
 * UIRestoreData in its parameters. ExecuteCases then picks the view type and fills the message
 * properties the view binds to. For blocked online jobs, OpenNCCCommand starts the NCC program
 * from its installed path. MEF shares one instance, so state carries over from one navigation to
 * the next.
 */
using System;
using System.ComponentModel.Composition;
using System.Diagnostics;

using BackItUp.Infrastructure;
using BackItUp.Infrastructure.Navigation;
using BackItUp.Infrastructure.EllemexAPIWrapper;
using BackItUp.Modules.Restore.Models;

using BIUCore.Models;

using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Prism.Regions;

using Utilities.Common;

namespace BackItUp.Modules.Restore
{
    /// <summary>
    /// SpecialCaseExecutionViewModel
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class SpecialCaseExecutionViewModel : ViewModelBase, INavigationAware
    {
        #region Variables
        /// <summary>
        /// These fields are filled on each navigation and kept on the shared instance.
        /// OnNavigatedFrom resets none of them.
        /// </summary>
        IRegionNavigationJournal navigationJournal = null;
        SpecialCase specialCase = null;
        SpecialCaseViewType viewType = SpecialCaseViewType.Normal;
        UIRestoreData uiRestoreData = null;
        #endregion

        #region Properties

        private string errorMessage = string.Empty;
        /// <summary>
        /// Warning message to display
        /// </summary>
        public string ErrorMessage
        {
            get
            {
                return this.errorMessage;
            }
            set
            {
                // This raises on every set, so repeating the same message still refreshes
                // bindings.
                this.errorMessage = value;
                this.RaisePropertyChanged("ErrorMessage");
            }
        }

        /// <summary>
        /// Type of DispalyControl.(For special cases).
        /// </summary>
        public SpecialCaseViewType ViewType
        {
            get
            {
                return this.viewType;
            }
            set
            {
                // ExecuteCases sets Normal for the two message cases and BlockOnline for a blocked
                // online job.
                this.viewType = value;
                this.RaisePropertyChanged("ViewType");
            }
        }
        
        private string openNCCInfo = string.Empty;
        /// <summary>
        /// Gets or sets the OpenNCCInfo.
        /// </summary>
        public string OpenNCCInfo
        {
            get
            {
                return openNCCInfo;
            }
            set
            {
                openNCCInfo = value;
                this.RaisePropertyChanged("OpenNCCInfo");
            }
        }
        
        /// <summary>
        /// Open NCC Command.
        /// </summary>
        public System.Windows.Input.ICommand OpenNCCCommand
        {
            get;
            private set;
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        [ImportingConstructor]
        public SpecialCaseExecutionViewModel()
        {
            // A DelegateCommand built without a can-execute delegate is always enabled, so
            // OnOpenNCC itself must cope with a missing installed path.
            OpenNCCCommand = new DelegateCommand(OnOpenNCC);
        }
        #endregion
        
        #region Command functions
        /// <summary>
        /// OnOpenNCC.
        /// </summary>
        private void OnOpenNCC()
        {
            // Start NCC
            string nccPath = EllemexHelper.GetNCCInstalledPath();
            // An empty or null installed path starts nothing and reports nothing.
            if (!string.IsNullOrEmpty(nccPath))
            {
                try
                {
                    Process.Start(nccPath);
                }
                catch
                {
                    // no need to handle exception, becasue this has been handled on last step.
                }
            }
        }
        #endregion
        
        #region INavigationAware implementation
        /// <summary>
        /// IsHost the target.
        /// </summary>
        /// <param name="navigationContext"></param>
        /// <returns></returns>
        public bool IsNavigationTarget(NavigationContext navigationContext)
        {
            // Returning true lets Prism reuse this one instance for every navigation to the view,
            // so OnNavigatedTo runs on it again each time.
            return true;
        }

        /// <summary>
        /// Navigated from.
        /// </summary>
        /// <param name="navigationContext"></param>
        public void OnNavigatedFrom(NavigationContext navigationContext)
        {

        }

        /// <summary>
        /// Implement OnNavigatedTo.
        /// </summary>
        /// <param name="navigationContext"></param>
        public void OnNavigatedTo(NavigationContext navigationContext)
        {
            // Load Complex Parameter
            this.ComplexParamObject = NavigationExtensions.GetNavigationParameters(navigationContext);
            // Both parameters are read with as, so an entry of the wrong type becomes null. A null
            // SpecialCase makes ExecuteCases throw at specialCase.Type, while a null UIRestoreData
            // only affects the block case.
            this.navigationJournal = navigationContext.NavigationService.Journal;
            this.specialCase = this.ComplexParamObject[StringConstant.PARAM_KEY_RESTORE_SPECIALCASEUTILITY] as SpecialCase;
            this.uiRestoreData = this.ComplexParamObject[StringConstant.PARAM_KEY_RESTORE_UIRESTOREDATAENTITY] as UIRestoreData;
            // Execute something about SpecialCase
            this.ExecuteCases(this.specialCase);
        }

        /// <summary>
        /// Set the view type and the messages for the given special case.
        /// </summary>
        private void ExecuteCases(SpecialCase specialCase)
        {            
            // The view type is reset first so that a BlockOnline type left by an earlier
            // navigation does not carry into a message case.
            this.ViewType = SpecialCaseViewType.Normal;
            // Each case sets only ErrorMessage or OpenNCCInfo. The other one keeps whatever an
            // earlier navigation left in it; the block case clears OpenNCCInfo before filling it.
            switch (specialCase.Type)
            {               
                case SpecialCase.SpecialCaseType.BackupDataInvalid:
                    this.ErrorMessage = ResourceProvider.LoadString("IDS_NO_BACKUPS_AVAILABLE");
                    break;
                case SpecialCase.SpecialCaseType.NoAnyLocalBackupJob:
                    string restoreInstruction = ResourceProvider.LoadString("IDS_RESTOREINSTRUCTION_NOLOCALJOBS");
                    // Any [APPLICATION_NAME] placeholder in the resource text is replaced with a
                    // fixed product name.
                    this.ErrorMessage = restoreInstruction.Replace("[APPLICATION_NAME]", "Ellemex BackItUp");
                    break;                    
                case SpecialCase.SpecialCaseType.BlockOnlineBackupJob:
                    this.ViewType = SpecialCaseViewType.BlockOnline;
                    this.OpenNCCInfo = string.Empty;

                    // Without restore data, or when Data is not a BackupJob, OpenNCCInfo stays
                    // empty and only the BlockOnline layout shows.
                    if (this.uiRestoreData != null && this.uiRestoreData.Data as BackupJob != null)
                    {
                        BackupJob job = this.uiRestoreData.Data as BackupJob;
                        // Jobs that are not online leave OpenNCCInfo empty.
                        if (job.JobTarget == JobTarget.Online)
                        {
                            string storageName = string.Empty;
                            // Amazon's storage name comes from resources, while Google and
                            // Microsoft use fixed names. Any other target leaves storageName
                            // empty, so the placeholder is replaced with nothing. Example: a
                            // Google job gives the IDS_ONLINE_OPENNCC text with Google Drive in
                            // place of [STORAGE_NAME].
                            switch(job.ExtendJobTarget.OnlineTarget)
                            {
                                case OnlineTarget.Amazon:
                                    storageName = ResourceProvider.LoadString("IDS_ONLINEJOB_RESTORE_ROOT_NAME_AMAZON");
                                    break;
                                case OnlineTarget.Google:
                                    storageName = "Google Drive";
                                    break;
                                case OnlineTarget.Microsoft:
                                    storageName = "Microsoft OneDrive";
                                    break;
                            }
                            this.OpenNCCInfo = ResourceProvider.LoadString("IDS_ONLINE_OPENNCC").Replace("[STORAGE_NAME]", storageName);
                        }
                    }
                    break;                
                // Values outside the three listed cases keep the Normal view type and change no
                // message.
                default:
                    // Do nothing now.
                    break;            
            }
        }
        #endregion
    }
}
