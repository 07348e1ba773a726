/*
 * Backs the online account prompt of a restore. On navigation it reads the restore data and, if
 * that data is a BackupJob, builds the prompt text from the job's online target. The verify
 * command hands the same target to the application's sign-in view in restore mode. If the restore
 * data is not a BackupJob, neither step does anything.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Practices.Prism.Regions;
using System.ComponentModel.Composition;
using Microsoft.Practices.Prism.Commands;
using BackItUp.Modules.Restore.Models;
using BackItUp.Infrastructure.Navigation;
using BackItUp.Modules.Restore.Event;
using BIUCore.Models;
using Utilities.Common;
using BackItUp.Infrastructure;

namespace BackItUp.Modules.Restore
{
    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class LoginOnlineViewModel : ViewModelBase, INavigationAware
    {
        #region Fields
        IRegionNavigationJournal navigationJournal;
        UIRestoreData uiRestoreData;
        string info = string.Empty;
        #endregion

        #region Properties
        [Import]
        public IRegionManager RegionManager { get; set; }

        [Import()]
        public Microsoft.Practices.Prism.Events.IEventAggregator EventAggregator { get; set; }

        public UIRestoreData UIRestoreData
        {
            get { return uiRestoreData; }
            set
            {
                uiRestoreData = value;
                RaisePropertyChanged("UIRestoreData");
            }
        }

        public string Info
        {
            get { return info; }
            set
            {
                info = value;
                RaisePropertyChanged("Info");
            }
        }

        public ICommand VerifyAccountCommand { get; private set; }
        #endregion

        [ImportingConstructor]
        public LoginOnlineViewModel()
        {
            InitCommands();
        }

        void InitCommands()
        {
            VerifyAccountCommand = new DelegateCommand(OnVerifyCloudAccount, CanExcute);
        }

        private void OnVerifyCloudAccount()
        {
            bool isRestore = true;
            BackupJob job = UIRestoreData.Data as BackupJob;
            // The method returns without opening sign-in when the restore data holds no BackupJob,
            // including when Data is null.
            if (job == null)
            {
                return;
            }
            OnlineTarget onlineTarget = job.ExtendJobTarget.OnlineTarget;
            // The sign-in flow continues in ViewController; this method returns right after
            // handing over the target.
            ViewController.Instance.GotoSignInView(isRestore, onlineTarget);
        }

        #region INavigationAware Members

        public bool IsNavigationTarget(NavigationContext navigationContext)
        {
            return true;
        }

        public void OnNavigatedFrom(NavigationContext navigationContext)
        {
        }

        public void OnNavigatedTo(NavigationContext navigationContext)
        {
            ComplexParamObject = navigationContext.GetNavigationParameters();
            UIRestoreData = ComplexParamObject[StringConstant.PARAM_KEY_RESTORE_UIRESTOREDATAENTITY] as UIRestoreData;

            navigationJournal = navigationContext.NavigationService.Journal;


            BackupJob job = UIRestoreData.Data as BackupJob;
            // When the data is not a BackupJob, Info is left unchanged, so text from an earlier
            // navigation can remain.
            if (job == null)
            {
                return;
            }

            OnlineTarget type = job.ExtendJobTarget.OnlineTarget;
            // Both branches fill the one placeholder of the same localized message. The
            // AmazonDrive target inserts a localized service name, and every other target inserts
            // the email of the job's cloud user.
            if (type == OnlineTarget.AmazonDrive)
            {
                Info = string.Format(ResourceProvider.LoadString("IDS_INPUT_CLOUD_PASSWORD_PLEASE"), ResourceProvider.LoadString("IDS_ONLINE_AMAZONDRIVE"));
            }
            else
            {
                Info = string.Format(ResourceProvider.LoadString("IDS_INPUT_CLOUD_PASSWORD_PLEASE"), job.CloudUser.Email);
            }
        }

        #endregion
    }
}
