/*
 * Lets the user pick which drive of a drive backup to restore. On navigation it takes the restore
 * point from the parameters, fills the drive list from the backup's drives and selects the first
 * one. Each change of SelectedDrive is written onto the restore point and published as a
 * drive-selection event for the restore source view. Arriving and leaving the view publish the
 * current drive again.
 */
using System;
using Microsoft.Practices.Prism.Regions;
using BackItUp.Infrastructure;
using System.ComponentModel.Composition;
using System.Collections.ObjectModel;
using Utilities.Common;
using Utilities;
using Microsoft.Practices.Prism.Events;
using BackItUp.Modules.Restore.Event;
using BIUCore.Models;
using BackItUp.Modules.Restore.Models;
using BackItUp.Infrastructure.Navigation;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;


namespace BackItUp.Modules.Restore
{
    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class DriverSelectionViewModel : ViewModelBase, INavigationAware
    {
        #region Fields
        IRegionNavigationJournal navigationJournal;
        ObservableCollection<DriveItem> driveItemList = new ObservableCollection<DriveItem>();
        UIRestorepointData uiRestorepointData;
        DriveItem selectedDrive;
        #endregion

        #region Properties
        [Import]
        public IRegionManager RegionManager { get; set; }

        [Import]
        public IEventAggregator EventAggregator { get; set; }

        public UIRestorepointData UIRestorepointData
        {
            get { return uiRestorepointData; }
            set
            {
                uiRestorepointData = value;
                RaisePropertyChanged("UIRestorepointData");
            }
        }

        public ObservableCollection<DriveItem> DriveItemList
        {
            get { return driveItemList; }
            set
            {
                driveItemList = value;
                RaisePropertyChanged("DriveItemList");
            }
        }

        /// <summary>
        /// UIRestorepointData must already be set when this runs, because the chosen drive is
        /// copied onto it before the event is published.
        /// </summary>
        public DriveItem SelectedDrive
        {
            get { return selectedDrive; }
            set
            {
                selectedDrive = value;
                RaisePropertyChanged("SelectedDrive");
                UIRestorepointData.SelectedDrive = selectedDrive;
                NotifiyUIUpdate();          
            }
        }
        #endregion

        [ImportingConstructor]
        public DriverSelectionViewModel()
        {
        }

        ~DriverSelectionViewModel()
        {
        }

        void SetDriveItem()
        {
            // Only drive backups carry a drive list. For any other data the method returns before
            // clearing, so the previous list and selection stay in place.
            DriveBackupJob driveBackupData = UIRestorepointData.Data as DriveBackupJob;
            if (driveBackupData == null)
            {
                return;
            }
            DriveItemList.Clear();
            foreach (DriveItem item in driveBackupData.DriveList)
            {
                if (item == null)
                {
                    continue;
                }
                // Drives without a letter are kept, and lettered drives are kept only if RegexUtil
                // accepts the letter; null entries and rejected letters are left out.
                if (string.IsNullOrEmpty(item.Letter) || RegexUtil.IsValidDriveLetter(item.Letter))
                {
                    DriveItemList.Add(item);
                }
            }
            if (DriveItemList.Count > 0)
            {
                // Assigning through the property stores the drive on the restore point and
                // publishes an event. If the list is empty, SelectedDrive keeps its earlier value.
                SelectedDrive = DriveItemList[0];
            }

        }

        void NotifiyUIUpdate()
        {
            RestoreSourceViewUIEventArg arg = new RestoreSourceViewUIEventArg()
            {
                Type = RestoreSourceViewUIEventArg.ArgType.DriverSelectionChanged,
                Data = SelectedDrive,
            };
            EventAggregator.GetEvent<RestoreSourceViewUIUpdatedEvent>().Publish(arg);
        }

        #region INavigationAware Members

        public bool IsNavigationTarget(NavigationContext navigationContext)
        {
            return true;
        }

        public void OnNavigatedFrom(NavigationContext navigationContext)
        {
            NotifiyUIUpdate();
        }

        public void OnNavigatedTo(NavigationContext navigationContext)
        {
            ComplexParamObject = navigationContext.GetNavigationParameters();
            UIRestorepointData = ComplexParamObject[StringConstant.PARAM_KEY_RESTORE_DRIVERUTILITY] as UIRestorepointData;

            navigationJournal = navigationContext.NavigationService.Journal;
            SetDriveItem();
            // This publishes again even when SetDriveItem already did, so listeners receive the
            // current drive after every navigation, including when no drive could be selected.
            NotifiyUIUpdate();
        }

        #endregion
    }
}
