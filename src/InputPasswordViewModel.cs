/*
 * Backs the password prompt of a protected restore. The restore data comes from the navigation
 * parameters. Arriving clears the password and publishes an enter event, and leaving publishes a
 * leave event, so the restore source view can follow the prompt. The login command checks the
 * password and warns the user on failure; on success it copies the option's password onto each
 * restore point and publishes a verified-account event.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Practices.Prism.Regions;
using System.ComponentModel.Composition;
using Microsoft.Practices.Prism.Commands;
using BackItUp.Infrastructure.Navigation;
using Microsoft.Practices.Prism.Events;
using BackItUp.Modules.Restore.Models;
using BackItUp.Modules.Restore.Event;
using BackItUp.Infrastructure;
using BackItUp.Infrastructure.Events;
using BackItUp.Theme.CustomControl;
using Utilities.Common;

namespace BackItUp.Modules.Restore
{
    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class InputPasswordViewModel : ViewModelBase, INavigationAware
    {
        #region Fields
        IRegionNavigationJournal navigationJournal;
        UIRestoreData uiRestoreData;
        string password = string.Empty;
        #endregion

        #region Properties
        [Import]
        public IRegionManager RegionManager { get; set; }

        [Import()]
        public IEventAggregator EventAggregator { get; set; }

        public string Password
        {
            get { return password; }
            set
            {
                password = value;
                RaisePropertyChanged("Password");
            }
        }

        public UIRestoreData UIRestoreData
        {
            get { return uiRestoreData; }
            set
            {
                uiRestoreData = value;
                RaisePropertyChanged("UIRestoreData");
            }
        }

        public ICommand LoginCommand { get; private set; }
        #endregion

        [ImportingConstructor]
        public InputPasswordViewModel()
        {
            InitCommands();
        }

        ~InputPasswordViewModel()
        {
        }

        void InitCommands()
        {
            LoginCommand = new DelegateCommand(OnLogin, CanExcute);
        }

        private void OnLogin()
        {

            // The typed password is checked together with the option and version of the restore
            // data. On failure the warning is shown and the method returns without publishing
            // anything.
            if (!UIRestoreData.Data.IsCorrectPassword(Password, UIRestoreData.Option, UIRestoreData.Version))
            {
                CustomMessageBox.Show(ResourceProvider.LoadString("IDS_INVALID_PASSWORD"),
                ResourceProvider.AppTitle,
                MessageBoxButton.OK,
                MessageBoxImage.Warning);
                return;
            }

            // Null restore points are skipped; every other point receives the password held in
            // UIRestoreData.Option.
            foreach (var item in UIRestoreData.RestorePoints)
            {
                if (item == null)
                {
                    continue;
                }
                item.Option.Password = UIRestoreData.Option.Password;
            }

            // Publishing true is the only success signal here; this view model does not navigate
            // on its own.
            EventAggregator.GetEvent<VerifyAccountEvent>().Publish(true);
        }

        #region INavigationAware Members

        public bool IsNavigationTarget(NavigationContext navigationContext)
        {
            return true;
        }

        public void OnNavigatedFrom(NavigationContext navigationContext)
        {
            RestoreSourceViewUIEventArg arg = new RestoreSourceViewUIEventArg()
            {
                Type = RestoreSourceViewUIEventArg.ArgType.InputPassword_Leave,
            };
            // This is published on every exit and pairs with the enter event sent in
            // OnNavigatedTo.
            EventAggregator.GetEvent<RestoreSourceViewUIUpdatedEvent>().Publish(arg);
        }

        public void OnNavigatedTo(NavigationContext navigationContext)
        {
            ComplexParamObject = navigationContext.GetNavigationParameters();
            UIRestoreData = ComplexParamObject[StringConstant.PARAM_KEY_RESTORE_UIRESTOREDATAENTITY] as UIRestoreData;

            navigationJournal = navigationContext.NavigationService.Journal;

            // The password is cleared on each arrival, so a password typed on an earlier visit is
            // not reused by the next login.
            Password = string.Empty;

            RestoreSourceViewUIEventArg arg = new RestoreSourceViewUIEventArg()
            {
                Type = RestoreSourceViewUIEventArg.ArgType.InputPassword_Enter,
            };
            EventAggregator.GetEvent<RestoreSourceViewUIUpdatedEvent>().Publish(arg);
        }

        #endregion
    }
}
