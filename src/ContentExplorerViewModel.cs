/*
 * Holds the state behind the content explorer: a file explorer model created on first use, and a
 * flag telling whether the navigation brought restore data. Each navigation reads the restore
 * point from the parameters and updates the flag. The explorer is reloaded from the point's backup
 * job only when the point has changed, so returning to the same point keeps the explorer as it
 * was.
 */
using Microsoft.Practices.Prism.Regions;
using BackItUp.Infrastructure;
using BackItUp.Infrastructure.Navigation;
using System.ComponentModel.Composition;
using System.Windows;
using FileExplorer.ViewModel;
using BackItUp.Modules.Restore.Models;
using BIUCore.Models;

namespace BackItUp.Modules.Restore
{
    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class ContentExplorerViewModel : ViewModelBase, INavigationAware
    {
        #region Fields
        UIRestorepointData restorePoint;
        #endregion

        #region Properties
        FileExplorerViewModel fileExplorerViewModel;
        public FileExplorerViewModel FileExplorerViewModel
        {
            get
            {
                // The explorer is created on the first read and reused afterwards, so every caller
                // works on one explorer and its checked state.
                fileExplorerViewModel = fileExplorerViewModel ?? new FileExplorerViewModel();
                return fileExplorerViewModel;
            }
        }


        bool isAvailableData = true;
        public bool IsAvailableData
        {
            get
            {
                return isAvailableData;
            }
            set
            {
                isAvailableData = value;
                RaisePropertyChanged("IsAvailableData");
            }
        }

        #endregion

        [ImportingConstructor]
        public ContentExplorerViewModel()
        {
        }

        public override void Loaded(object sender, RoutedEventArgs e)
        {
            base.Loaded(sender, e);
        }

        public override void Unloaded(object sender, RoutedEventArgs e)
        {
            base.Unloaded(sender, e);
        }

        public bool IsNavigationTarget(NavigationContext navigationContext)
        {
            return true;
        }

        public void OnNavigatedFrom(NavigationContext navigationContext)
        {
        }

        public void OnNavigatedTo(NavigationContext navigationContext)
        {
            UIRestorepointData restorePointUI = navigationContext.GetNavigationParameters()[Utilities.Common.StringConstant.PARAM_KEY_RESTORE_TREEUTILITY] as UIRestorepointData;
            IsAvailableData = restorePointUI != null;
            // For example, navigating with point A and then A again loads the explorer once. Going
            // A, then no point, then A loads it twice, because the null is stored as well and the
            // second A then counts as a change.
            if (restorePointUI != null && restorePoint != restorePointUI)
            {
                FileExplorerViewModel.LoadExplorerByJob(restorePointUI.Data as BackupJob);
            }
            restorePoint = restorePointUI;
        }
    }
}
