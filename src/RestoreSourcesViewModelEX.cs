/*
 * Drives the restore wizard's first page: a carousel of backup jobs, a timeline of the selected
 * job's restore points, and a details region that shows whatever view the selected point needs.
 * OnNavigatedTo stores the default job and any restore points passed in. Loaded then starts
 * LoadBackupJobsEX on a worker thread, which groups the points into FishEyeJobItem entries and
 * fills JobSourceList on the UI thread. Moving JobView fires OnFishEyeItemSelectionChanged, which
 * refills TimeLineItems; moving TimelineView fires OnTimeLineSelectionChanged, which navigates the
 * details region. Check, search, password and drive events decide whether GoForwardCommand is
 * enabled, and OnGoForward hands the job, point and chosen paths to the restore options view.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;

using BackItUp.Common;
using BackItUp.Infrastructure;
using BackItUp.Infrastructure.Events;
using BackItUp.Infrastructure.Interface;
using BackItUp.Infrastructure.Navigation;
using BackItUp.Infrastructure.EllemexAPIWrapper;
using BackItUp.Modules.Restore.Event;
using BackItUp.Modules.Restore.Models;

using BIUCore;
using BIUCore.Cloud;
using BIUCore.Models;

using FileExplorer.Model;
using FileExplorer.ViewModel;

using LocalFileRestore;

using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Prism.Regions;
using CommonServiceLocator;

using BackItUp.NLogger;

using Utilities.Common;

namespace BackItUp.Modules.Restore
{
    /// <summary>
    /// A new instance is created for each import (NonShared). The constructor subscribes to a cloud
    /// notification and to the static FileBase.ItemCheckedChanged event, and only Cleanup removes
    /// them. Because the static event holds a reference to this instance, the instance stays
    /// reachable until Cleanup runs.
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class RestoreSourcesViewModelEX : BackItUp.Infrastructure.ViewModelBase, IViewInfo, IEllemexGuideTracking, INavigationAware,BackItUp.Infrastructure.DND.IDropTarget ,ICleanup
    {
        #region View Uri for Navigating
        /// <summary>
        /// Relative view names used with RequestNavigate. RestoreOptionsView is navigated in
        /// MainRegion; the others are navigated in RestoreDetailsRegion, where CreateView registers
        /// each view under the same name.
        /// </summary>
        static Uri LoginOnlineViewUri = new Uri("LoginOnlineView", UriKind.Relative);
        static Uri InputPasswordViewUri = new Uri("InputPasswordView", UriKind.Relative);
        static Uri ContentExplorerViewUri = new Uri("ContentExplorerView", UriKind.Relative);
        static Uri SpecialCaseExecutionViewUri = new Uri("SpecialCaseExecutionView", UriKind.Relative);
        static Uri RestoreOptionsViewViewUri = new Uri("RestoreOptionsView", UriKind.Relative);
        static Uri DriverSelectionViewUri = new Uri("DriverSelectionView", UriKind.Relative);
        #endregion.

        /// <summary>
        /// Passed by ref into LoadAllRestorePoint and set from OnNavigatedFrom while a load is
        /// running, so leaving the page can end a background load early; each new load clears it.
        /// </summary>
        private bool isCancelLoadAllJobs;
        /// <summary>
        /// True while the password view is shown, as reported through OnUIUpdated;
        /// GoForwardCommandEnabled returns false for as long as it is set.
        /// </summary>
        private bool isEnterInputpwView;

        /// <summary>
        /// Drive chosen in the drive selection view; for a 3.0 restore point it alone decides
        /// whether going forward is enabled.
        /// </summary>
        DriveItem selectedDriveItem;

        /// <summary>
        /// Region manager returned when CreateView adds a details view. It is null until the first
        /// add and after a failed CreateView; while it is null, the Navigate methods do nothing.
        /// </summary>
        private IRegionManager detailsRegionManager;
        /// <summary>
        /// Journal of the navigation service that brought this page here, stored in OnNavigatedTo.
        /// </summary>
        private IRegionNavigationJournal navigationJournal;

        [Import]
        public IRegionManager RegionManager { get; set; }
        [Import]
        public ContentExplorerViewModel ContentExplorerViewModel { get; set; }
        public bool IsLoadingStatusBarData { get; set; }
        /// <summary>
        /// The search and root-check properties below all read through this explorer, so they
        /// depend on ContentExplorerViewModel having been imported.
        /// </summary>
        private FileExplorerViewModel FileExplorerViewModel
        {
            get
            {
                return ContentExplorerViewModel.FileExplorerViewModel;
            }
        }

        private bool IsSearchEnabled
        {
            get
            {
                return FileExplorerViewModel.SearchViewModel.IsSearchEnabled;
            }
        }

        private bool IsSearchCompleted
        {
            get
            {
                return FileExplorerViewModel.SearchViewModel.IsSearchCompleted;
            }
        }

        /// <summary>
        /// Checked hits of the explorer search; GoForwardCommandEnabled counts them when search is
        /// on.
        /// </summary>
        private IEnumerable<IFile> SearchCheckedItems
        {
            get
            {
                return FileExplorerViewModel.SearchViewModel.GetCheckedItems();
            }
        }

        /// <summary>
        /// A partly checked root (null) counts as checked. Only an unchecked root, or no root at
        /// all, gives false.
        /// </summary>
        private bool IsRootChecked
        {
            get
            {
                if (FileExplorerViewModel.RootFolder != null)
                {
                    bool? isCheckd = FileExplorerViewModel.RootFolder.IsChecked;
                    return isCheckd != false;
                }
                return false;
            }
        }

        /// <summary>
        /// Whether any item below the root is checked or partly checked, kept current by
        /// FileBase_ItemCheckedChanged; GoForwardCommandEnabled needs it together with
        /// IsRootChecked.
        /// </summary>
        private bool isSubItemChecked;
        /// <summary>
        /// Value reported as ContextOperationLevelThree: 3 for an online job, 2 for a local copy
        /// backup and 1 for other local jobs, set each time a valid job is selected.
        /// </summary>
        private int contextOperationLevelThree;

        public IEventAggregator EventAggregator { get; set; }

        /// <summary>
        /// True makes Loaded run a full job load; false makes it only reselect and rebuild from the
        /// current lists. A finished load clears it; going back home, leaving for a home view or
        /// leaving during a load sets it again.
        /// </summary>
        private bool isFirstLoaded = true;

        /// <summary>
        /// Extensions accepted by drag and drop, compared with the trimmed, lower-cased file name.
        /// </summary>
        private readonly string[] dropPostfixFilter = new string[]{".nbi",".nba",".nda"};

        /// <summary>
        /// Starts true so that leaving the page before the first load finishes cancels that load;
        /// set to false on the UI thread once the job list is filled or its load fails.
        /// </summary>
        private bool isLoading = true;
        /// <summary>
        /// Raises a change so bindings follow the loading state; LoadBackupJobsEX sets it false
        /// through RunOnUIThreadAsync.
        /// </summary>
        public bool IsLoading
        {
            get
            {
                return isLoading;
            }
            set
            {
                isLoading = value;
                RaisePropertyChanged("IsLoading");
            }
        }

        /// <summary>
        /// One entry per backup job shown in the carousel, filled on the UI thread by
        /// LoadBackupJobsEX and UpdateFishEyes.
        /// </summary>
        private ObservableCollection<FishEyeJobItem> jobSourceList = new ObservableCollection<FishEyeJobItem>();

        /// <summary>
        /// Read through JobView, so this is the carousel's current item, or null when nothing is
        /// current.
        /// </summary>
        public FishEyeJobItem CurrentFishEyeJobItem
        {
            get
            {
                return JobView.CurrentItem as FishEyeJobItem;
            }
        }

        public ObservableCollection<FishEyeJobItem> JobSourceList
        {
            get
            {
                return jobSourceList;
            }
        }

        private ICollectionView jobView;

        public ICollectionView JobView
        {
            get
            {
                // Created once from the default view, so it shares the current position with any
                // control bound to JobSourceList, and the handler is attached only once.
                if (jobView == null)
                {
                    jobView = CollectionViewSource.GetDefaultView(JobSourceList);
                    jobView.CurrentChanged += new EventHandler(JobView_CurrentChanged);
                }
                return jobView;
            }
        }

        /// <summary>
        /// True with at least one restore point on the timeline, whereas HasTimeLine needs two or
        /// more.
        /// </summary>
        public bool IsRestoreReady
        {
            get
            {
                return TimeLineItems.Count > 0;
            }
        }

        /// <summary>
        /// Restore points of the selected job; rebuilt by OnFishEyeItemSelectionChanged and topped
        /// up by SetSelectedFishEye.
        /// </summary>
        private ObservableCollection<UIRestorepointData> timeLineItems = new ObservableCollection<UIRestorepointData>();

        public UIRestorepointData CurrentTimelineJob
        {
            get
            {
                return TimelineView.CurrentItem as UIRestorepointData;
            }
        }

        public ObservableCollection<UIRestorepointData> TimeLineItems
        {
            get
            {
                return timeLineItems;
            }
        }

        private ICollectionView timelineView;

        public ICollectionView TimelineView
        {
            get
            {
                // Built lazily, like JobView; its CurrentChanged handler drives navigation of the
                // details region.
                if (timelineView == null)
                {
                    timelineView = CollectionViewSource.GetDefaultView(TimeLineItems);
                    timelineView.CurrentChanged += new EventHandler(TimelineView_CurrentChanged);
                }
                return timelineView;
            }
        }

        public bool HasTimeLine
        {
            get
            {
                // Only two or more points count as a timeline; with exactly one point this is
                // false while IsRestoreReady is true.
                return ((TimeLineItems != null) && (TimeLineItems.Count > 1));
            }
        }

        public bool HasValidPW
        {
            get
            {
                // Re-evaluated on each read, so callers raise a change for it whenever the
                // password state or the selection changes.
                return CheckPassword(CurrentFishEyeJobItem);
            }
        }

        /// <summary>
        /// Job to preselect, set from navigation parameters or from UpdateRestoreSourceEvent. It is
        /// matched by cloud email for online jobs and by ID for local ones.
        /// </summary>
        private UIRestoreData defaultRestoreEntity;
        /// <summary>
        /// Restore points passed in by navigation; when non-empty they are used in place of a full
        /// load from RestorePointManager.
        /// </summary>
        private IList<RestorePoint> passedRestorePointlst;

        public ICommand FishEyePreviousCommand
        {
            get
            {
                // A new command object is returned on each read. Its CanExecute also refreshes
                // IsRestoreReady as a side effect of being queried.
                return new GenericCommand
                {
                    CanExecuteCallback = obj =>
                    {
                        RaisePropertyChanged("IsRestoreReady");
                        return JobView.CurrentPosition > 0;
                    },
                    ExecuteCallback = obj =>
                    {
                        // Clears the old item's highlight before moving and sets it on the new
                        // one; the move fires JobView_CurrentChanged, which refills the timeline.
                        if (CurrentFishEyeJobItem != null)
                        {
                            CurrentFishEyeJobItem.IsSelected = false;
                        }

                        JobView.MoveCurrentToPrevious();

                        if (CurrentFishEyeJobItem != null)
                        {
                            CurrentFishEyeJobItem.IsSelected = true;
                        }
                    }
                };
            }
        }

        public ICommand FishEyeNextCommand
        {
            get
            {
                return new GenericCommand
                {
                    CanExecuteCallback = obj =>
                    {
                        // Enabled while the current position is before the last job; with a single
                        // job, 0 < 0 is false.
                        return JobView.CurrentPosition < (JobSourceList.Count - 1);
                    },
                    ExecuteCallback = obj =>
                    {
                        if (CurrentFishEyeJobItem != null)
                        {
                            CurrentFishEyeJobItem.IsSelected = false;
                        }

                        JobView.MoveCurrentToNext();

                        if (CurrentFishEyeJobItem != null)
                        {
                            CurrentFishEyeJobItem.IsSelected = true;
                        }
                    }
                };
            }
        }

        public ICommand TimelinePreviousCommand
        {
            get
            {
                // Moving the timeline fires TimelineView_CurrentChanged, so each step navigates
                // the details region to the new point.
                return new GenericCommand
                {
                    CanExecuteCallback = obj => TimelineView.CurrentPosition > 0,
                    ExecuteCallback = obj => TimelineView.MoveCurrentToPrevious()
                };
            }
        }

        public ICommand TimelineNextCommand
        {
            get
            {
                return new GenericCommand
                {
                    CanExecuteCallback = obj => TimelineView.CurrentPosition < (TimeLineItems.Count - 1),
                    ExecuteCallback = obj => TimelineView.MoveCurrentToNext()
                };
            }
        }

        public ICommand GoBackCommand
        {
            get
            {
                return new GenericCommand
                {
                    CanExecuteCallback = CanExcute,
                    ExecuteCallback = OnGoBack
                };
            }
        }

        public ICommand GoForwardCommand
        {
            get
            {
                // Each read builds a new command. When FreshGoForwardCommand raises a change for
                // this property, the bound control takes the new instance and queries
                // GoForwardCommandEnabled again.
                return new GenericCommand
                {
                    CanExecuteCallback = GoForwardCommandEnabled,
                    ExecuteCallback = OnGoForward
                };
            }
        }
        #region Ctor.

        [ImportingConstructor]
        public RestoreSourcesViewModelEX(IEventAggregator eventAggregator)
        {
            // Loaded, Unloaded, Drop and OnFishEyeItemSelectionChanged all publish or subscribe
            // through the aggregator, so a null aggregator is rejected at construction.
            if (null == eventAggregator)
            {
                throw new ArgumentNullException("eventAggregator");
            }

            EventAggregator = eventAggregator;

            // Both handlers sit on long-lived sources, a singleton and a static event, and are
            // removed only in Cleanup(true). Each cloud notification triggers a full reload.
            BIUCore.DataManager.MyCloudInstance.Notify += new CloudNotifyEventHandler(_myCloud_Notify);
            FileExplorer.Model.FileBase.ItemCheckedChanged += new EventHandler<ContentEventArgs<IFile>>(FileBase_ItemCheckedChanged);
        }

        #endregion

        public override void Loaded(object sender, RoutedEventArgs e)
        {
            // Publishes this instance as the current view and subscribes on every load. Unloaded
            // removes the same three subscriptions, so the two methods must stay balanced.
            base.Loaded(sender, e);
            EventAggregator.GetEvent<CurrentViewUpdatedEvent>().Publish(this);
            EventAggregator.GetEvent<VerifyAccountEvent>().Subscribe(VerifyAccountUpdated, ThreadOption.UIThread);
          
            EventAggregator.GetEvent<UpdateRestoreSourceEvent>().Subscribe(OnRestoreSourceChanged, ThreadOption.UIThread);
            EventAggregator.GetEvent<RestoreSourceViewUIUpdatedEvent>().Subscribe(OnUIUpdated, ThreadOption.UIThread);

            //Load job data when enter the page
            if (isFirstLoaded)
            {
                // The first entry, or re-entry after going home or leaving during a load, loads
                // jobs in the background, using passedRestorePointlst when it is non-empty.
                LoadBackJobsAsync(passedRestorePointlst);
            }
            else
            {
                // Otherwise the existing lists are kept; the default job is reselected, and the
                // timeline and details view are rebuilt.
                SetSelectedFishEye();
                OnFishEyeItemSelectionChanged();
            }
        }

        public override void Unloaded(object sender, RoutedEventArgs e)
        {
            base.Unloaded(sender, e);
            EventAggregator.GetEvent<VerifyAccountEvent>().Unsubscribe(VerifyAccountUpdated);
            EventAggregator.GetEvent<UpdateRestoreSourceEvent>().Unsubscribe(OnRestoreSourceChanged);
            EventAggregator.GetEvent<RestoreSourceViewUIUpdatedEvent>().Unsubscribe(OnUIUpdated);

            // The details views are removed on unload, so CreateView creates and adds them again
            // as fresh instances on the next entry.
            if (detailsRegionManager == null)
                return;
            if (!detailsRegionManager.Regions.ContainsRegionWithName("RestoreDetailsRegion"))
                return;
            IRegion region = detailsRegionManager.Regions["RestoreDetailsRegion"];
            // A copy is enumerated, because removing changes region.Views.
            foreach (var view in region.Views.ToList())
            {
                object _view = view;
                if (_view != null)
                    region.Remove(_view);
            }
           
        }

        /// <summary>
        /// Reacts to events the details views publish. Every case ends in a forward-command
        /// refresh, including BackupDataInvalid, which this view publishes itself.
        /// </summary>
        public void OnUIUpdated(RestoreSourceViewUIEventArg arg)
        {
            LogHelper.UILogger.DebugFormat("OnUIUpdated, Type:{0}", arg.Type.ToString());

            switch (arg.Type)
            {
                case RestoreSourceViewUIEventArg.ArgType.InputPassword_Enter:
                    isEnterInputpwView = true;
                    break;
                case RestoreSourceViewUIEventArg.ArgType.InputPassword_Leave:
                    isEnterInputpwView = false;
                    break;
                case RestoreSourceViewUIEventArg.ArgType.DriverSelectionChanged:
                    // A payload that is not a DriveItem clears the selection, because the as cast
                    // gives null.
                    selectedDriveItem = arg.Data as DriveItem;
                    break;
                case RestoreSourceViewUIEventArg.ArgType.BackupDataInvalid:
                    break;
                default:
                    break;
            }
            FreshGoForwardCommand();
        }

        private void JobView_CurrentChanged(object sender, EventArgs e)
        {
            OnFishEyeItemSelectionChanged();
        }

        private void TimelineView_CurrentChanged(object sender, EventArgs e)
        {
            OnTimeLineSelectionChanged();
        }

        /// <summary>
        /// Static event raised for items of any explorer; the sender, not the event args, is the
        /// changed item.
        /// </summary>
        private void FileBase_ItemCheckedChanged(object sender, ContentEventArgs<IFile> e)
        {
            var item = sender as IFile;

            if (item != null)
            {
                if (FileExplorerViewModel.RootFolder != null)
                {
                    if (item != FileExplorerViewModel.RootFolder)
                    {
                        // When the root lists no children, the changed item's own state is used.
                        // Otherwise any child of the root that is checked or partly checked
                        // counts; for example, children A false and B null give true.
                        if (FileExplorerViewModel.RootFolder.Items.Count == 0)
                        {
                            isSubItemChecked = (item.IsChecked == true);
                        }
                        else
                        {
                            isSubItemChecked = FileExplorerViewModel.RootFolder.Items.Any(i =>
                            {
                                return i.IsChecked != false;
                            });
                        }
                    }
                }
            }
            // Runs even when the root itself changed, since IsRootChecked reads the root directly.
            FreshGoForwardCommand();
        }

        /// <summary>
        /// Every cloud notification starts a new background load with the same passed points.
        /// </summary>
        private void _myCloud_Notify(object sender, CloudNotifyEventArgs e)
        {
            LoadBackJobsAsync(passedRestorePointlst);
        }

        #region Load back jobs

        /// <summary>
        /// Runs LoadBackupJobsEX on a thread-pool thread through the delegate's BeginInvoke; the
        /// callback calls EndInvoke to complete the asynchronous call.
        /// </summary>
        private void LoadBackJobsAsync(IList<RestorePoint> list)
        {
            Action action = () => 
            { 
                LoadBackupJobsEX(list);
            };

            // A load cancelled when the page was left does not stop this one.
            isCancelLoadAllJobs = false;

            action.BeginInvoke((ar) =>
            {
                action.EndInvoke(ar);
            }, action);
        }


        #endregion



        /// <summary>
        /// Uses the same background pattern as LoadBackJobsAsync, for merging one job's restore
        /// data.
        /// </summary>
        private void UpdateFishEyesAsync(UIRestoreData restoreData, IList<RestorePoint> list)
        {
            Action action = () => {
                UpdateFishEyes(restoreData, list);
            };

            action.BeginInvoke((ar) => {
                action.EndInvoke(ar);
            }, action);
        }

        /// <summary>
        /// Finds the item for defaultRestoreEntity with the same rules as
        /// GetFishEyeJobItemByUIRestoreData. It gives null when there is no default, no jobs or no
        /// match.
        /// </summary>
        private FishEyeJobItem ChooseSelectedFishEye()
        {
            FishEyeJobItem fishEyeItem = null;

            if ((defaultRestoreEntity != null) && (JobSourceList.Count > 0))
            {
                if (defaultRestoreEntity.GetJobTarget() == JobTarget.Online)
                {
                    fishEyeItem = JobSourceList.FirstOrDefault(item =>
                    {
                        return string.Compare(item.GetCloudEmail(), defaultRestoreEntity.GetCloudEmail(), true) == 0;
                    });
                }
                else
                {
                    fishEyeItem = JobSourceList.FirstOrDefault(item =>
                    {
                        return string.Compare(item.ID, defaultRestoreEntity.ID, true) == 0;
                    });
                }
            }

            return fishEyeItem;
        }

        private void SetSelectedFishEye()
        {
            FishEyeJobItem fishEyeItem = ChooseSelectedFishEye();

            if (fishEyeItem != null)
            {
                // If the item was not already current, this fires JobView_CurrentChanged, which
                // rebuilds the timeline from the item's points.
                JobView.MoveCurrentTo(fishEyeItem);
                fishEyeItem.IsSelected = true;

                if (fishEyeItem == CurrentFishEyeJobItem)
                {
                    // When the item was already current, the view fires no change, so the timeline
                    // is topped up here. Points not yet listed (compared by reference) are added
                    // and made current in turn, which leaves the last added one selected.
                    if (fishEyeItem.RestorePointList.Count != TimeLineItems.Count)
                    {
                        foreach (var point in fishEyeItem.RestorePointList)
                        {
                            if (TimeLineItems.FirstOrDefault(item => item == point) == null)
                            {
                                TimeLineItems.Add(point);
                                TimelineView.MoveCurrentTo(point);
                            }
                        }
                    }
                    
                    // Refreshes the two bindings that depend on the timeline and the password
                    // state after the top-up.
                    RaisePropertyChanged("HasTimeLine");
                    RaisePropertyChanged("HasValidPW");
                }
            }
            else
            {
                //Select first by default.
                if (JobSourceList.Count > 0)
                {
                    // With no default match, the first job is selected. Right after a load, that
                    // is the job with the latest LastRunTime among those kept.
                    FishEyeJobItem firstItem = JobSourceList[0];

                    JobView.MoveCurrentTo(firstItem);
                    firstItem.IsSelected = true;
                }
            }
        }

        /// <summary>
        /// Merges one job's restore data into the carousel on the UI thread and then reselects; a
        /// null restoreData does nothing.
        /// </summary>
        private void UpdateFishEyes(UIRestoreData restoreData, IList<RestorePoint> list)
        {
            if (restoreData == null)
            {
                return;
            }

            IList<UIRestorepointData> restorepoints = new List<UIRestorepointData>();

            // The merged points come from restoreData alone.
            restorepoints = restoreData.RestorePoints;
            
            RunOnUIThreadAsync(() => {
                try
                {
                    FishEyeJobItem selectedFishEyeItem = GetFishEyeJobItemByUIRestoreData(restoreData);

                    // A job that is not listed yet gets a new item at the end of JobSourceList.
                    if (selectedFishEyeItem == null)
                    {
                        JobSourceList.Add(new FishEyeJobItem(restoreData));
                    }
                    else
                    {
                        // Merging happens only when the existing item has two or more points; with
                        // zero or one, the item is left as it is. Points are matched by
                        // LastRunTime, so an incoming point whose time is already listed is
                        // skipped, and the list is replaced with a new collection.
                        if (selectedFishEyeItem.RestorePointList.Count > 1)
                        {
                            IList<UIRestorepointData> relist = new List<UIRestorepointData>(selectedFishEyeItem.RestorePointList);
                            // Each incoming point whose LastRunTime is not listed yet is added once.
                            foreach (var point in restorepoints)
                            {
                                if (!relist.Any(item => item.LastRunTime == point.LastRunTime))
                                    relist.Add(point);
                            }
                            selectedFishEyeItem.RestorePointList = new ObservableCollection<UIRestorepointData>(relist);
                        }
                    }

                    // Reselection runs after each merge, so the default job and its timeline show
                    // the merged state.
                    SetSelectedFishEye();
                }
                catch (Exception ex)
                {
                    LogHelper.UILogger.Debug("RestoreSourcesViewModel:LoadBackupJobs In UI exception", ex);
                }
            });
        }

        /// <summary>
        /// Online jobs are matched by cloud email and local ones by ID, both ignoring case; a null
        /// restoreData gives null.
        /// </summary>
        private FishEyeJobItem GetFishEyeJobItemByUIRestoreData(UIRestoreData restoreData)
        {
            FishEyeJobItem restoreItem = null;

            if (restoreData == null)
            {
                return restoreItem;
            }

            JobTarget curJobTarget = restoreData.GetJobTarget();

            if (curJobTarget == JobTarget.Online)
            {
                string email = restoreData.GetCloudEmail();

                restoreItem = JobSourceList.FirstOrDefault(item =>
                {
                    return string.Compare(item.GetCloudEmail(), email, true) == 0;
                });
            }
            else
            {
                restoreItem = JobSourceList.FirstOrDefault(item =>
                {
                    return string.Compare(item.ID, restoreData.ID, true) == 0;
                });
            }

            return restoreItem;
        }

        /// <summary>
        /// Runs on a worker thread. It builds the item list off the UI thread, then swaps it into
        /// JobSourceList on the UI thread.
        /// </summary>
        private void LoadBackupJobsEX(IList<RestorePoint> list)
        {
            try
            {
                IList<RestorePoint> restorePoints = null;
                // A non-empty passed list is used as it is. Otherwise all points are loaded, and
                // the by-ref flag lets OnNavigatedFrom end that load.
                if (list != null && list.Count > 0)
                {
                    restorePoints = list;
                }
                else
                {
                    restorePoints = DataManager.RestorePointManager.LoadAllRestorePoint(ref isCancelLoadAllJobs);
                }




                // After a cancelled load nothing is published and IsLoading is not reset here; the
                // next entry loads again because OnNavigatedFrom set isFirstLoaded.
                if (isCancelLoadAllJobs)
                {
                    return;
                }

                IList<FishEyeJobItem> fisheyeList = new List<FishEyeJobItem>();

                // Points are taken newest first by their job's LastRunTime, so the first point
                // seen for a cloud account is the newest one and decides that account's item.
                foreach (RestorePoint point in restorePoints.Where(item => item != null).OrderByDescending(item=>item.BackupJob.LastRunTime))
                {
                    if (point != null && point.BackupJob != null)
                    {
                        JobTarget target = point.BackupJob.JobTarget;
                        if (target == JobTarget.Online)
                        {
                            // An online point joins an existing online item when CloudHelper rates
                            // the two accounts, each given as email plus online target, as
                            // similar; such a point adds nothing more. Only the first point of
                            // each account creates an item, and no item is created when
                            // CloudManager does not know the account.
                            FishEyeJobItem cloudFishEye = fisheyeList.FirstOrDefault(fishItem =>
                            {
                                return fishItem.GetJobTarget() == JobTarget.Online && CloudHelper.IsSimilarCloudAccount(new CloudHelper.CloudAccountComparedEntity()
                                {
                                    Email = fishItem.GetCloudEmail(),
                                    OnlineTarget = fishItem.GetBackupJob().ExtendJobTarget.OnlineTarget
                                }, new CloudHelper.CloudAccountComparedEntity()
                                {
                                    Email = point.BackupJob.CloudUser.Email,
                                    OnlineTarget = point.BackupJob.ExtendJobTarget.OnlineTarget
                                }
                                );
                            });

                            if (cloudFishEye == null)
                            {
                                UIRestoreData restoreData = CreateUIRestoreDataForOnlineJob(point.BackupJob, point.RestorePointList);

                                if (restoreData != null)
                                {
                                    fisheyeList.Add(new FishEyeJobItem(restoreData));
                                }
                            }
                        }
                        else
                        {
                            // A local point needs a job file path, since CreateUIRestoreData
                            // builds its parser from it; points without one are dropped.
                            if (!String.IsNullOrEmpty(point.BackupJob.JobFilePath))
                            {
                                UIRestoreData restoreData = CreateUIRestoreData(point.BackupJob, point.RestorePointList);

                                if (restoreData != null)
                                {
                                    fisheyeList.Add(new FishEyeJobItem(restoreData));
                                }
                            }
                        }
                    }
                }

                // JobSourceList is bound in WPF, so its changes are made on the UI thread.
                RunOnUIThreadAsync(() => {
					try
					{
                        JobSourceList.Clear();
                        foreach (FishEyeJobItem item in fisheyeList)
                        {
                            JobSourceList.Add(item);
                        }

                        // Selects the default job's item, else the first (newest) job. An empty
                        // list is passed; UpdateFishEyes only uses the restore data.
                        SetSelectedFishEye();
                        UpdateFishEyesAsync(defaultRestoreEntity,new List<RestorePoint>());
					}
					catch (Exception ex)
					{
                        LogHelper.UILogger.Debug("RestoreSourcesViewModel:LoadBackupJobs In UI exception", ex);
					}
                    // These run even when refilling threw, so any load that reaches this point
                    // ends the loading state.
                    isFirstLoaded = false;
                    IsLoading = false;
                });
            }
            catch (Exception ex)
            {
                LogHelper.UILogger.Debug("RestoreSourcesViewModel:LoadBackupJobs exception", ex);
                // A failed load does not leave the page loading.
                RunOnUIThreadAsync(() => { IsLoading = false; });
            }
        }

        /// <summary>
        /// Builds restore data for a local job, using one parser made from the job file for the job
        /// and for every restore point. A null point list gives data with no points.
        /// </summary>
        private UIRestoreData CreateUIRestoreData(BackupJob onlineBackupJob, IList<BackupJob> restorePoints)
        {
            BaseNbiFileParser parser = DataFileParser.CreateParser(onlineBackupJob.JobFilePath);

            UIRestoreData restoreData = new UIRestoreData(onlineBackupJob, parser);

            if (restorePoints != null)
            {
                foreach (BackupJob job in restorePoints)
                {
                    UIRestorepointData restorePoint = new UIRestorepointData(job, parser);

                    restoreData.RestorePoints.Add(restorePoint);
                }
            }
            return restoreData;
        }

        /// <summary>
        /// Returns null when CloudManager has no cloud for the job's online target and user email,
        /// so such jobs are left out. Otherwise only the first restore point is kept, and no parser
        /// is used.
        /// </summary>
        private UIRestoreData CreateUIRestoreDataForOnlineJob(BackupJob onlineBackupJob, IList<BackupJob> restorePoints)
        {
            if (CloudManager.Instance.FindCloudByEmail(onlineBackupJob.ExtendJobTarget.OnlineTarget, onlineBackupJob.Option.OnlineUserEmail) == null)
            {
                return null;
            }

            UIRestoreData restoreData = new UIRestoreData(onlineBackupJob, null);

            if (restorePoints != null && restorePoints.Count > 0)
            {
                UIRestorepointData restorePoint = new UIRestorepointData(restorePoints.FirstOrDefault(), null);
                restoreData.RestorePoints.Add(restorePoint);
            }

            return restoreData;
        }


        #region Event Handler
        /// <summary>
        /// Handler for VerifyAccountEvent. The result must be a boxed bool for the cast to succeed,
        /// and nothing happens without a valid current job.
        /// </summary>
        public void VerifyAccountUpdated(object result)
        {
            FishEyeJobItem fisheyeItem = CurrentFishEyeJobItem;

            if (fisheyeItem == null)
            {
                return;
            }

            if (!fisheyeItem.IsValid())
            {
                return;
            }

            fisheyeItem.IsPasswordVerified = (bool)result;
            RaisePropertyChanged("HasTimeLine");
            RaisePropertyChanged("HasValidPW");

            // Its better not to update HasValidPW imediately. This is to 
            // correct the update order of HasTimeLine and HasValidPW property
            Application.Current.Dispatcher.BeginInvoke(new Action(OnFishEyeItemSelectionChanged));
        }

        private void OnRestoreSourceChanged(RestoreSourceChangedArg arg)
        {
            //If user triggered other command buttons,such as Recovery Drive, Don't handle it here.
            if (this != ViewController.Instance.CurrentView)
            {
                return;
            }
            // A payload that is not a UIRestoreData gives null, which clears the default and makes
            // UpdateFishEyes do nothing.
            UIRestoreData entity = arg.SelectedRestoreData as UIRestoreData;
            defaultRestoreEntity = entity;
            UpdateFishEyesAsync(entity, arg.RestorePointList);
        }

        private void OnGoBack(object obj)
        {
            //Set this true so that the feature can be triggered again when back to here.
            isFirstLoaded = true;
            
            ViewController.Instance.GotoHomeView(null);
        }

        private void OnGoForward(object obj)
        {
            IRegion detailsRegion = RegionManager.Regions["RestoreDetailsRegion"];
            // Nothing happens without a selected restore point.
            if (CurrentTimelineJob == null)
            {
                return;
            }
            if (detailsRegion == null)
            {
                return;
            }
            //Add LicenseLim for restoring old backups
            if ((CurrentTimelineJob.Version != DataVersion.Version40) && (CurrentTimelineJob.Version != DataVersion.Version10))
            {
                LogHelper.UILogger.DebugFormat("Current timeline version is {0}, need check LicenseLim_BackItUp_OldversionRestore", CurrentTimelineJob.Version.ToString());
                AnalyticsHelper.TrackEvent("RestoreJob", "Restore%20Old%20Backup");
                // A point of any version other than 4.0 and 1.0 needs this license limitation
                // accepted; if it is refused, going forward stops here.
                if (!EllemexLicenseManager.Instance.ActivateLicenseLimitation(Ellemex.License.LicenseLimitationId.LicenseLim_BackItUp_OldversionRestore))
                {
                    return;
                }
            }

            IList<RestoreFile> paths = new List<RestoreFile>();

            // A 3.0 point restores by drive, so no paths are collected and an empty list is
            // passed.
            if(CurrentTimelineJob.Version != DataVersion.Version30)
                paths = GetPathsToRestoreFromTree();

            // Registers the options view in MainRegion and then navigates there, passing the job
            // data, the selected point and the paths as parameters.
            ViewController.Instance.AddView("MainRegion", "RestoreOptionsView", typeof(RestoreOptionsView));

            NavigationParameters parameters = new NavigationParameters();
            parameters.Add(StringConstant.PARAM_KEY_RESTORE_JOBUTILITY, CurrentFishEyeJobItem.RestoreData.Data);
            parameters.Add(StringConstant.PARAM_KEY_RESTORE_RESTOREPOINTUTILITY, CurrentTimelineJob);
            parameters.Add(StringConstant.PARAM_KEY_RESTORE_PATHSTORESTORE, paths);

            RegionManager.Regions["MainRegion"].RequestNavigate(RestoreOptionsViewViewUri, parameters);
        }
        #endregion

        #region Methods

        /// <summary>
        /// Collects the paths checked in the content explorer that sits in the details region. It
        /// returns an empty list when no point is selected or no ContentExplorerView is registered.
        /// </summary>
        private IList<RestoreFile> GetPathsToRestoreFromTree()
        {
            IList<RestoreFile> ret = new List<RestoreFile>();
            IRegion restoreDetailsRegion = RegionManager.Regions["RestoreDetailsRegion"];

            if (CurrentTimelineJob == null || restoreDetailsRegion == null)
                return ret;

            ContentExplorerView vw = restoreDetailsRegion.GetView("ContentExplorerView") as ContentExplorerView;
            if (vw != null)
            {
                IList<string> restoreSources = vw.GetSourceList();
                IList<string> cloudFilePath = vw.GetCloudFilePath();
                if (CurrentTimelineJob.GetJobTarget() == JobTarget.Online)
                {
                    //total source and cloud path number should be the same
                    if (restoreSources.Count == cloudFilePath.Count)
                    {
                        for (int i = 0; i < restoreSources.Count; i++)
                        {
                            RestoreFile oRestoreFile = new RestoreFile();

                            //get the item name
                            if ((string.Compare(restoreSources[i], "\\", true) == 0))
                            {
                                oRestoreFile.FilePath = restoreSources[i];
                            }
                            else
                            {
                                // Other sources keep only the part after the last backslash, so
                                // C:\Docs\a.txt gives a.txt; a source with no backslash leaves
                                // FilePath unset here.
                                int index = restoreSources[i].LastIndexOf('\\');
                                if (index >= 0)
                                {
                                    oRestoreFile.FilePath = restoreSources[i].Substring(index + 1);
                                }
                            }

                            // The cloud path pairs with the source at the same index and uses
                            // forward slashes, so Docs\a.txt gives Docs/a.txt.
                            oRestoreFile.RelatedPath = cloudFilePath[i].Replace("\\", "/");

                            ret.Add(oRestoreFile);
                        }
                    }
                }
                else
                {
                    // Local jobs keep the full source paths and set no related path.
                    for (int i = 0; i < restoreSources.Count; i++)
                    {
                        RestoreFile oRestoreFile = new RestoreFile();
                        oRestoreFile.FilePath = restoreSources[i];
                        ret.Add(oRestoreFile);
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// A missing item, restore data or option gives false. A job without a password is valid at
        /// once; one with a password is valid only after VerifyAccountUpdated set
        /// IsPasswordVerified.
        /// </summary>
        private bool CheckPassword(FishEyeJobItem fisheyeItem)
        {
            bool isValid = false;

            if (fisheyeItem == null)
            {
                return isValid;
            }

            if (fisheyeItem.RestoreData == null)
            {
                return isValid;
            }

            BackupOption backOption = fisheyeItem.RestoreData.Option;
            if (backOption == null)
            {
                return isValid;
            }

            if (!backOption.IsNeedPassword)
            {
                isValid = true;
            }
            else
            {
                if (fisheyeItem.IsPasswordVerified)
                {
                    isValid = true;
                }
            }

            return isValid;
        }

        /// <summary>
        /// Runs whenever the current job changes, and once more after account verification; it
        /// picks the details view and rebuilds the timeline.
        /// </summary>
        private void OnFishEyeItemSelectionChanged()
        {
            // The navigation commands are rebuilt so their enabled state follows the new position.
            RaisePropertyChanged("FishEyePreviousCommand");
            RaisePropertyChanged("FishEyeNextCommand");
            FishEyeJobItem item = CurrentFishEyeJobItem;
            

            // With no valid job, the timeline is left as it is and the details region shows the
            // no-local-job case; no restore data is passed when the item is null.
            if (item == null || !item.IsValid())
            {
                SpecialCase specialCase = new SpecialCase()
                {
                    Type = SpecialCase.SpecialCaseType.NoAnyLocalBackupJob
                };
                NavigateToSpecialCaseExecutionView(item, specialCase);
                return;
            }

            // Every valid job starts from an empty timeline, and only the branch with a valid
            // password refills it.
            TimeLineItems.Clear();

            if (item.RestoreData.Data is BackupJob)
            {

                // The guide context value is set from the job target before tracking is sent, so
                // the tracking sees the new ContextOperationLevelThree.
                BackupJob bakJob = item.RestoreData.Data as BackupJob;
                switch (bakJob.JobTarget)
                {
                    case JobTarget.Online:
                        contextOperationLevelThree = 3;
                        break;
                    default:
                        contextOperationLevelThree = bakJob.ExtendJobTarget.IsCopyBackup ? 2 : 1;
                        break;
                }


                EllemexGuideHelper.SendEllemexGuideTracking(this);

            }
            // A job without restore points shows the invalid-data case and announces it through
            // the aggregator; OnUIUpdated here only refreshes the forward command for that event.
            if (item.RestorePointList.Count()==0)
            {
                SpecialCase specialCase = new SpecialCase()
                {
                    Type = SpecialCase.SpecialCaseType.BackupDataInvalid
                };

                NavigateToSpecialCaseExecutionView(item, specialCase);
                RestoreSourceViewUIEventArg ar = new RestoreSourceViewUIEventArg()
                {
                    Type = RestoreSourceViewUIEventArg.ArgType.BackupDataInvalid
                };
                EventAggregator.GetEvent<RestoreSourceViewUIUpdatedEvent>().Publish(ar);
            }
            else if (!CheckPassword(item))
            {
                RaisePropertyChanged("HasValidPW");
                // An online job is unlocked by signing in to its cloud account.
                if (item.GetJobTarget() == JobTarget.Online)
                    NavigateToLoginOnlineView(item);
                else
                    NavigateToInputPasswordView(item);
            }
            else
            {
                // Moving to the last point fires TimelineView_CurrentChanged, which opens the
                // details view for that point.
                foreach (var p in item.RestorePointList)
                {
                    TimeLineItems.Add(p);
                }

                UIRestorepointData restorePoint = TimeLineItems.LastOrDefault();
                if (restorePoint != null)
                {
                    TimelineView.MoveCurrentTo(restorePoint);
                }
                RaisePropertyChanged("HasTimeLine");
                RaisePropertyChanged("HasValidPW");
            }
        }

        /// <summary>
        /// Opens the details view that fits the selected point's data version once the job is valid
        /// and unlocked: drive selection for 3.0, the control-center screen for online jobs, the
        /// content tree for others.
        /// </summary>
        private void OnTimeLineSelectionChanged()
        {
            FishEyeJobItem fisheyeItem = CurrentFishEyeJobItem;


            if (fisheyeItem == null || !fisheyeItem.IsValid())
            {
                return;
            }

            if (CurrentTimelineJob == null)
            {
                return;
            }

            if (!CheckPassword(fisheyeItem))
            {
                return;
            }
            // The version is read from the job's restore data, not from the timeline point.
            DataVersion version = fisheyeItem.RestoreData.Version;
            //Navigate to different view according to the original data version.
            //Driver selection
            if (version == DataVersion.Version30)
            {
                NavigateToDriverSelectionView(CurrentTimelineJob);
            }
            else if (fisheyeItem.GetJobTarget() == JobTarget.Online)
            {
                // Online jobs show the block case in place of a content tree.
                NavigateToSpecialCaseExecutionView(fisheyeItem, new SpecialCase() { Type = SpecialCase.SpecialCaseType.BlockOnlineBackupJob });
            }
            else
            {
                NavigateToContentExplorerView(CurrentTimelineJob);
            }

            FreshGoForwardCommand();
        }

        private void FreshGoForwardCommand()
        {
            RaisePropertyChanged("GoForwardCommand");
        }

        /// <summary>
        /// Each Navigate method first makes sure its view is in the details region, then navigates
        /// there with its parameters. Nothing happens when CreateView fails or when no region
        /// manager is set yet.
        /// </summary>
        private void NavigateToLoginOnlineView(FishEyeJobItem job)
        {
            if (!CreateView("LoginOnlineView", typeof(LoginOnlineView)))
            {
                return;
            }

            if (detailsRegionManager != null)
            {
                NavigationParameters parameters = new NavigationParameters();
                parameters.Add(StringConstant.PARAM_KEY_RESTORE_UIRESTOREDATAENTITY, job.RestoreData);
                detailsRegionManager.RequestNavigate("RestoreDetailsRegion", LoginOnlineViewUri,parameters);
            }
        }

        private void NavigateToInputPasswordView(FishEyeJobItem job)
        {
            if (!CreateView("InputPasswordView", typeof(InputPasswordView)))
            {
                return;
            }

            if (detailsRegionManager != null)
            {
                NavigationParameters parameters = new NavigationParameters();
                parameters.Add(StringConstant.PARAM_KEY_RESTORE_UIRESTOREDATAENTITY, job.RestoreData);
                detailsRegionManager.RequestNavigate("RestoreDetailsRegion", InputPasswordViewUri, parameters);
            }
        }

        private void NavigateToDriverSelectionView(UIRestorepointData restorePoint)
        {
            if (!CreateView("DriverSelectionView", typeof(DriverSelectionView)))
            {
                return;
            }

            if (detailsRegionManager != null)
            {
                NavigationParameters parameters = new NavigationParameters();
                parameters.Add(StringConstant.PARAM_KEY_RESTORE_DRIVERUTILITY, restorePoint);
                detailsRegionManager.RequestNavigate("RestoreDetailsRegion", DriverSelectionViewUri, parameters);
            }
        }

        private void NavigateToContentExplorerView(UIRestorepointData restorePoint)
        {
            if (!CreateView("ContentExplorerView", typeof(ContentExplorerView)))
            {
                return;
            }

            if (detailsRegionManager != null)
            {
                NavigationParameters parameters = new NavigationParameters();
                parameters.Add(StringConstant.PARAM_KEY_RESTORE_TREEUTILITY, restorePoint);
                detailsRegionManager.RequestNavigate("RestoreDetailsRegion", ContentExplorerViewUri, parameters);
            }
        }

        private void NavigateToSpecialCaseExecutionView(FishEyeJobItem job, SpecialCase specialCase)
        {
            if (!CreateView("SpecialCaseExecutionView", typeof(SpecialCaseExecutionView)))
            {
                return;
            }

            if (detailsRegionManager != null)
            {
                NavigationParameters parameters = new NavigationParameters();
                parameters.Add(StringConstant.PARAM_KEY_RESTORE_SPECIALCASEUTILITY, specialCase);
                if (job != null)  //When the local backup records no jobs
                {
                    parameters.Add(StringConstant.PARAM_KEY_RESTORE_UIRESTOREDATAENTITY, job.RestoreData);
                }
                detailsRegionManager.RequestNavigate("RestoreDetailsRegion", SpecialCaseExecutionViewUri, parameters);
            }
        }

        /// <summary>
        /// Adds the named view to RestoreDetailsRegion only when it is not there yet, creating it
        /// through the service locator; an existing view keeps the manager from an earlier add. Any
        /// failure is logged, clears detailsRegionManager and returns false.
        /// </summary>
        private bool CreateView(string viewName, Type viewType)
        {
            bool ret = true;
            try
            {
                IRegion detailsRegion = RegionManager.Regions["RestoreDetailsRegion"];
                if (detailsRegion == null)
                {
                    ret = false;
                    return ret;
                }

                object view = detailsRegion.GetView(viewName);
                if (view == null)
                {
                    view = ServiceLocator.Current.GetInstance(viewType);
                    detailsRegionManager = detailsRegion.Add(view, viewName);
                }
            }
            catch (Exception ex)
            {
                ret = false;
                detailsRegionManager = null;
                LogHelper.UILogger.Debug("RestoreSourcesViewModel:CreateView exception", ex);
            }

            return ret;
        }

        #endregion
        #region IViewInfo Members

        /// <summary>
        /// Name and localized description reported through IViewInfo for this page.
        /// </summary>
        public string ViewName
        {
            get { return "RestoreSourcesViewEX"; }
        }

        public string ViewDescripton
        {
            get { return ResourceProvider.LoadString("IDS_RESTORE_STEP1_DESC_NEW"); }
        }

        public ImageSource Icon
        {
            get { return null; }
        }

        /// <summary>
        /// Fixed guide context values for this screen; only level three varies, following the
        /// selected job.
        /// </summary>
        public int ContextOperationLevelOne
        {
            get
            {
                return 3;
            }
        }

        public int ContextOperationLevelTwo
        {
            get
            {
                return 2;
            }
        }

        public int ContextOperationLevelThree
        {
            get
            {
                return contextOperationLevelThree;
            }
        }

        public int ContextOperationLevelFour
        {
            get
            {
                return 0;
            }
        }

        public int ContextScreen
        {
            get
            {
                return 1;
            }
        }

        public int ContextError
        {
            get
            {
                return 0;
            }
        }

        public string ExtraMessage
        {
            get
            {
                return string.Empty;
            }
        }

        public string ErrorMessage
        {
            get
            {
                return string.Empty;
            }
        }

        #endregion

        #region INavigationAware Members

        //Whether these parameters can be route to this page.
        public bool IsNavigationTarget(NavigationContext navigationContext)
        {
            // Returning true lets this instance serve every navigation to its view.
            return true;
        }

        //When time to leave this page, this method will be called.
        public void OnNavigatedFrom(NavigationContext navigationContext)
        {
            Uri uri = navigationContext.Uri;
            if(null == uri)
            {
                return;
            }
            // Leaving for a home view makes the next entry load jobs afresh; any other target
            // keeps the loaded lists for the return.
            if (uri.OriginalString.Contains("HomeView") || uri.OriginalString.Contains("NoneJobHomeView"))
            {
                isFirstLoaded = true;
            }
            else
            {
                isFirstLoaded = false;
            }

            //User triggered other command buttons.
            if (IsLoading)
            {
                isCancelLoadAllJobs = true;
                // The cancelled load starts again on the next entry.
                isFirstLoaded = true;
            }
        }

        // When time to route to here, it will be called firstly
        public void OnNavigatedTo(NavigationContext navigationContext)
        {
            // The values stored here are used by Loaded and by every later reload.
            ComplexParamObject = navigationContext.GetNavigationParameters();
            BackupJob jobUtility = ComplexParamObject[StringConstant.PARAM_KEY_RESTORE_JOBUTILITY] as BackupJob;
            if (jobUtility != null)
            {
                switch (jobUtility.JobTarget)
                {
                    case JobTarget.Online:
                        // An online job becomes restore data whose single point is the job itself,
                        // and null when its account is not found; a local job gets a parser and no
                        // points.
                        defaultRestoreEntity = CreateUIRestoreDataForOnlineJob(jobUtility, new List<BackupJob>()
                        {
                            jobUtility
                        });
                        break;
                    default:
                        defaultRestoreEntity = CreateUIRestoreData(jobUtility, null);
                        break;
                }
            }
            // Falls back to browsed restore data when no job was passed, or when the online job's
            // account was not found; an earlier navigation's entity is not kept.
            if (jobUtility == null || defaultRestoreEntity == null)
            {
                UIRestoreData restoreData = ComplexParamObject[StringConstant.PARAM_KEY_RESTORE_BROWSEUIRESTOREDATA] as UIRestoreData;
                defaultRestoreEntity = restoreData;
            }

            // Replaced on every navigation; null or empty makes the next load read all restore
            // points.
            passedRestorePointlst = ComplexParamObject[StringConstant.PARAM_KEY_RESTORE_EXISTRESTOREPOINTLIST] as IList<RestorePoint>;

           
            // Stored from the navigation service that performed this navigation.
            navigationJournal = navigationContext.NavigationService.Journal;
        }

        /// <summary>
        /// Enabled only while the password view is not shown and a point is selected. With search
        /// on, the search must be complete and have at least one checked hit; otherwise the root
        /// and some item below it must be checked. For a 3.0 point the drive choice alone decides,
        /// so a chosen drive enables it even with nothing checked.
        /// </summary>
        private bool GoForwardCommandEnabled(object obj)
        {
            bool ret = false;

            if (isEnterInputpwView)
            {
                return ret;
            }

            if (CurrentTimelineJob == null)
            {
                return ret;
            }

            if (IsSearchEnabled)
            {
                ret = IsSearchCompleted && SearchCheckedItems.Count() > 0;
            }
            else
            {
                ret = IsRootChecked && isSubItemChecked;
            }

            if (CurrentTimelineJob.Version == DataVersion.Version30)
            {
                if (selectedDriveItem == null)
                {
                    ret = false;
                }
                else
                {
                    ret = true;
                }
            }

            return ret;
        }

        #endregion

        #region IDropTarget Members

        /// <summary>
        /// Accepts the drag when at least one dropped path is an existing file, not a directory,
        /// whose name ends with an accepted extension; for example, D:\Backup.NBA matches .nba. Any
        /// exception is logged and the drop is refused.
        /// </summary>
        public bool CanDrop(System.Windows.DragEventArgs e, int insertionIndex)
        {            
            bool canDrop = false;
            try
            {

                if (e.Data.GetDataPresent(DataFormats.FileDrop))
                {

                    Array fileNames = (Array)e.Data.GetData(DataFormats.FileDrop);
                    if (fileNames != null)
                    {
                        foreach (string fileName in fileNames)
                        {

                            if (!Directory.Exists(fileName) && File.Exists(fileName))
                            {
                                canDrop = dropPostfixFilter.Any(f => {
                                    return fileName.Trim().ToLowerInvariant().EndsWith(f);
                                });
                                if (canDrop)
                                    break;
                            }

                        }
                    }
                }
            }
            catch (Exception ex)
            {

                LogHelper.UILogger.Debug("RestoreSourcesViewModel:CanDrop exception", ex);
            }
            return canDrop;
        }


        /// <summary>
        /// Collects every dropped file that passes the same test as CanDrop and publishes them
        /// together as one ImportNBFilesEvent. The publish sits in finally, so files collected
        /// before an exception are still sent, and nothing is published when none matched.
        /// </summary>
        public void Drop(System.Windows.DragEventArgs e, int insertionIndex)
        {
            IList<string> nBList = new List<string>();
            try
            {

                AnalyticsHelper.TrackEvent("Application","File%20Dropped");
                if (e.Data.GetDataPresent(DataFormats.FileDrop))
                {

                    Array fileNames = (Array)e.Data.GetData(DataFormats.FileDrop);

                    if (fileNames != null)
                    {
                        foreach (string fileName in fileNames)
                        {
                            if (!Directory.Exists(fileName) && File.Exists(fileName) && dropPostfixFilter.Any(f => fileName.Trim().ToLowerInvariant().EndsWith(f)))
                            {
                                nBList.Add(fileName);
                            }

                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.UILogger.Debug("RestoreSourcesViewModel:CanDrop exception", ex);
            }
            finally
            {
                if (nBList.Count > 0)
                {
                    EventAggregator.GetEvent<ImportNBFilesEvent>().Publish(nBList);
                }
            }
        }

        /// <summary>
        /// Clean up the model
        /// </summary>
        public void Cleanup() 
        {
            // Does the full cleanup, then tells the GC not to run the finalizer, which would only
            // set the done flag again.
            Cleanup(true);
            GC.SuppressFinalize(this);
        }
        private bool _alreadyDisposed = false;
        protected virtual void Cleanup(bool isCleanup)
        {
            // A second call does nothing, so Cleanup and the finalizer never unhook twice.
            if (_alreadyDisposed)
                return;
            if (isCleanup)
            {
                // Unhooking from the static and singleton events lets this instance be collected.
                BIUCore.DataManager.MyCloudInstance.Notify-=new CloudNotifyEventHandler(_myCloud_Notify);
                FileExplorer.Model.FileBase.ItemCheckedChanged -= new EventHandler<ContentEventArgs<IFile>>(FileBase_ItemCheckedChanged);
                // The shared explorer view model is disposed only when jobs were loaded, and
                // errors from disposing are ignored.
                if ( JobSourceList != null && JobSourceList.Count>0)
                {
                    try
                    {
                        if (FileExplorerViewModel != null)
                        {
                            FileExplorerViewModel.Dispose();
                        }
                    }
                    catch (Exception) { }
                }
            }
 
            _alreadyDisposed = true;
        }
        /// <summary>
        /// The finalizer passes false, which skips all unhooking and only marks the instance as
        /// done.
        /// </summary>
        ~RestoreSourcesViewModelEX()
        {
            Cleanup(false);
        }
        #endregion

    }
}
