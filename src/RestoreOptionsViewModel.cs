/*
 * Drives the restore step where the user picks a destination and a way to handle file conflicts,
 * then launches the restore. Navigation delivers the restore point and file list through
 * ComplexParamObject in OnNavigatedTo, and Loaded then picks the default destination from the
 * restore point's data version and job target. IsRestoreToOriginal and NewTargetPath both feed
 * SetIsCanGoForward, which keeps forward disabled while a new destination is chosen but its path
 * is empty. The forward command may ask for confirmation before StartRestore builds the job, shows
 * the progress and result windows and returns home. Destination and conflict changes set a
 * level-three code and pass this view model to the guide tracking helper.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Windows;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Prism.Regions;
using System.Windows.Input;
using BackItUp.Infrastructure.Navigation;
using Utilities;
using Utilities.Common;
using BackItUp.Theme.CustomControl;
using BackItUp.Infrastructure;
using BackItUp.Infrastructure.Events;
using BackItUp.NLogger;
using BackItUp.Infrastructure.EllemexAPIWrapper;
using BackItUp.Infrastructure.Interface;
using System.Windows.Forms;
using System.Windows.Media;
using System.Diagnostics;
using BIUCore.Models;
using BIUCore;
using BackItUp.Common;
using BackItUp.Modules.Restore.Models;
using BackItUp.Modules.Restore.Controls;
using BackItUp.Infrastructure.Common;
using BackItUp.Modules.Restore.Controls.Helpers;

namespace BackItUp.Modules.Restore
{
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class RestoreOptionsViewModel : ViewModelBase, IViewInfo, IEllemexGuideTracking, INavigationAware, INavigationExtension, ICleanup
    {
        /// <summary>
        /// Captured in OnNavigatedTo; OnGoBack falls back to the home view when it is null or has
        /// no back entry.
        /// </summary>
        IRegionNavigationJournal navigationJournal;
        /// <summary>
        /// Files chosen on the previous step; replaced in OnNavigatedTo and passed with
        /// RestorePoint to RestoreHelper.CreateRestoreJob.
        /// </summary>
        private IList<RestoreFile> pathsToRestore = new List<RestoreFile>();
        private UIRestorepointData restorePoint;
        #region Constructors and Command Preparation
        [ImportingConstructor]
        public RestoreOptionsViewModel(IEventAggregator eventAggregator)
        {
            // Required because Loaded publishes CurrentViewUpdatedEvent through it.
            if (eventAggregator == null)
            {
                throw new ArgumentNullException("eventAggregator");
            }
            this.EventAggregator = eventAggregator;
            // Initialize commands.
            this.InitCommands();
        }

        private void InitCommands()
        {
            // All four commands share CanExcute; BrowseCommand takes no parameter, and of the
            // others only OnRestoreTargetChanged reads its parameter.
            this.BrowseCommand = new DelegateCommand(this.OnBrowse, this.CanExcute);
            this.GoBackCommand = new DelegateCommand<object>(this.OnGoBack, this.CanExcute);
            this.GoForwardCommand = new DelegateCommand<object>(this.OnGoForward, this.CanExcute);
            this.RestoreTargetChangedCommand = new DelegateCommand<object>(this.OnRestoreTargetChanged, this.CanExcute);
        }
        #endregion //Constructors and Command Preparation

        #region Properties
        /// <summary>
        /// Filled by MEF property injection after construction, so it is not yet set inside the
        /// constructor.
        /// </summary>
        [Import]
        public IRegionManager RegionManager
        {
            get;
            set;
        }
        public IEventAggregator EventAggregator
        {
            get;
            set;
        }

        public UIRestorepointData RestorePoint
        {
            get
            {
                return this.restorePoint;
            }
            set
            {
                this.restorePoint = value;
                this.RaisePropertyChanged("RestorePoint");
            }
        }
        /// <summary>
        /// Defaults to restoring in place; SetRestoreToOriginalStatus may override it when the view
        /// loads.
        /// </summary>
        private bool isRestoreToOriginal = true;
        public bool IsRestoreToOriginal
        {
            get
            {
                return isRestoreToOriginal;
            }
            set
            {
                isRestoreToOriginal = value;
                // The field is stored first because SetIsCanGoForward reads the backing fields,
                // not the properties.
                SetIsCanGoForward();
                this.RaisePropertyChanged("IsRestoreToOriginal");

                // Code 4 is stored before the helper receives this view model, so
                // ContextOperationLevelThree matches this change; CurrentConflictOption uses 5 the
                // same way.
                contextOperationLevelThree = 4;
                EllemexGuideHelper.SendEllemexGuideTracking(this);
            }
        }
        private string newTargetPath = string.Empty;
        public string NewTargetPath
        {
            get
            {
                return newTargetPath;
            }
            set
            {
                newTargetPath = value;
                // Re-evaluated on every edit, so clearing the path while a new destination is
                // selected disables forward.
                SetIsCanGoForward();
                this.RaisePropertyChanged("NewTargetPath");
            }
        }

        /// <summary>
        /// The default also triggers the replace confirmation in OnGoForward.
        /// </summary>
        private ConflictOption currentConflictOption = ConflictOption.AlwaysReplaceExistingFiles;
        public ConflictOption CurrentConflictOption
        {
            get
            {
                return currentConflictOption;
            }
            set
            {
                currentConflictOption = value;

                this.RaisePropertyChanged("CurrentConflictOption");

                contextOperationLevelThree = 5;
                EllemexGuideHelper.SendEllemexGuideTracking(this);
            }
        }

        /// <summary>
        /// Visibility's default value is Visible and Loaded sets Visible again; StartRestore uses
        /// the chosen conflict option only while this is Visible.
        /// </summary>
        private Visibility conflictOptionVisibility;
        public Visibility ConflictOptionVisibility
        {
            get
            {
                return conflictOptionVisibility;
            }
            set
            {
                conflictOptionVisibility = value;
                this.RaisePropertyChanged("ConflictOptionVisibility");
            }
        }

        #endregion //Properties

        #region ICommand Properties
        public ICommand BrowseCommand
        {
            get;
            private set;
        }
        public ICommand GoBackCommand
        {
            get;
            private set;
        }
        public ICommand GoForwardCommand
        {
            get;
            private set;
        }
        public ICommand RestoreTargetChangedCommand
        {
            get;
            private set;
        }
        #endregion

        #region Override Functions
        public override void Loaded(object sender, RoutedEventArgs e)
        {
            base.Loaded(sender, e);
            //send the current view to shell
            this.EventAggregator.GetEvent<CurrentViewUpdatedEvent>().Publish(this);

            // Going through the IsRestoreToOriginal setter recomputes CanGoForward, replacing the
            // unconditional true set in OnNavigatedTo.
            SetRestoreToOriginalStatus();
            SetConflictOptionStatus();
        }

        public override void Unloaded(object sender, RoutedEventArgs e)
        {
            base.Unloaded(sender, e);
        }
        #endregion //Override Functions

        #region Private Functions
        /// <summary>
        /// Picks the default destination: NewVersion and GoogleDriveVersion points restore in place
        /// unless their job target is ImageFile, and every other version, HDDVersion included,
        /// defaults to a new path. With no RestorePoint the current value stays. Example: a
        /// NewVersion point with an ImageFile target sets false, so forward stays disabled until a
        /// path is picked.
        /// </summary>
        private void SetRestoreToOriginalStatus()
        {
            if (null != this.RestorePoint)
            {
                //For new version
                if (this.RestorePoint.Version == LocalFileRestore.DataVersion.NewVersion || this.RestorePoint.Version == LocalFileRestore.DataVersion.GoogleDriveVersion)
                {
                    if (this.RestorePoint.GetJobTarget() == JobTarget.ImageFile)
                    {
                        IsRestoreToOriginal = false;
                    }
                    else
                    {
                        IsRestoreToOriginal = true;
                    }
                }
                //For old version
                else
                {
                    IsRestoreToOriginal = false;
                }
            }
        }
        
        private void SetConflictOptionStatus()
        {
            ConflictOptionVisibility = Visibility.Visible;
        }

        /// <summary>
        /// Opens a folder picker owned by ShellWin32Window. An empty current path starts it at My
        /// Computer, otherwise that path is preselected. Only OK writes back, through the
        /// NewTargetPath setter so CanGoForward updates; cancel leaves the path unchanged.
        /// </summary>
        private void OnBrowse()
        {
            string label = ResourceProvider.LoadString("IDS_FILE_RESTORE_ON_CUSTOM_PATH");
            FolderBrowserDialog fbd = new FolderBrowserDialog();
            fbd.Description = label;
            fbd.ShowNewFolderButton = true;
            IWin32Window win = new ShellWin32Window();

            string selectPath = newTargetPath;
            if (string.IsNullOrEmpty(selectPath))
            {
                fbd.RootFolder = System.Environment.SpecialFolder.MyComputer;
            }
            else
            {
                fbd.SelectedPath = selectPath;
            }

            if (fbd.ShowDialog(win) == System.Windows.Forms.DialogResult.OK)
            {
                this.NewTargetPath = fbd.SelectedPath;
            }
        }
        /// <summary>
        /// Steps back through the journal when it can; with no journal (logged) or no back entry it
        /// goes to the home view instead.
        /// </summary>
        private void OnGoBack(object obj)
        {
            if (null != navigationJournal)
            {
                if (navigationJournal.CanGoBack)
                {
                    navigationJournal.GoBack();
                    // Returning here keeps a successful back step from also going home.
                    return;
                }
            }
            else
            {
                LogHelper.UILogger.Debug("navigationJournal is NULL");
            }

            ViewController.Instance.GotoHomeView(null);
        }

        /// <summary>
        /// The confirmation only appears for AlwaysReplaceExistingFiles and only while the
        /// RESTORE_CONFIRM setting is on, which defaults to true.
        /// </summary>
        private void OnGoForward(object obj)
        {
            // Any other conflict option skips the prompt and starts the restore at once.
            if (CurrentConflictOption == ConflictOption.AlwaysReplaceExistingFiles)
            {
                bool needShowConfrimMessageBox = AppSettings.Instance.GetBoolean(CommonSetting.RESTORE_CONFIRM, true);
                if (needShowConfrimMessageBox)
                {
                    bool isChecked = false;

                    bool? dialogResult = TaskDialogHelper.ShowTaskDialog(ResourceProvider.LoadString("IDS_CONFIRM_REPLACE"),
                        ResourceProvider.LoadString("IDS_CONFIRM_REPLACE_DESC"),
                        ResourceProvider.LoadString("IDS_CONFIRM_REPLACE_YES"),
                        ResourceProvider.LoadString("IDS_CONFIRM_REPLACE_NO"),
                        null,
                        ControlHelper.TASKDIALOG_MESSAGEBOX_WIDTH,
                        true,
                        out isChecked);

                    // A null result, such as closing the dialog, counts as cancel just like false.
                    // In both branches a ticked box stores RESTORE_CONFIRM as false, so later
                    // restores skip the prompt; an unticked box leaves the setting as it was.
                    if (dialogResult != true)
                    {
                        //user click Cancel
                        if (isChecked) //user firstly check the "do no show this window" check box
                        {
                            AppSettings.Instance.SetSetting(CommonSetting.RESTORE_CONFIRM, !isChecked);
                        }

                        return;
                    }
                    else
                    {
                        if (isChecked) //user firstly check the "do no show this window" check box
                        {
                            AppSettings.Instance.SetSetting(CommonSetting.RESTORE_CONFIRM, !isChecked);
                        }
                    }
                }
            }

            StartRestore();
        }

        /// <summary>
        /// Maps the parameter strings "OrignalTarget" and "NewTarget" to the destination flag;
        /// non-string parameters and any other string are ignored.
        /// </summary>
        private void OnRestoreTargetChanged(object obj)
        {
            if (obj is string)
            {
                switch (obj.ToString())
                {
                    case "OrignalTarget":
                        IsRestoreToOriginal = true;
                        break;
                    case "NewTarget":
                        IsRestoreToOriginal = false;
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Builds the job from the navigation parameters and the chosen options, records analytics
        /// for each choice, then shows the progress window and the result dialog before going home.
        /// Any exception is logged and leaves the user on this view.
        /// </summary>
        private void StartRestore()
        {
            try
            {
                LogHelper.UILogger.Debug("StartRestore");

                // Without navigation parameters there is no job to build, so it only logs and
                // stays on this view.
                if (null == this.ComplexParamObject)
                {
                    LogHelper.UILogger.Debug("StartRestore --> complexParamObject is NULL");
                    return;
                }

                RestoreJob restoreJob = RestoreHelper.CreateRestoreJob(RestorePoint, pathsToRestore);
                if (this.IsRestoreToOriginal)
                {
                    AnalyticsHelper.TrackEvent("RestoreJob", "Restore%20to%20original%20path");

                    //just blank is enough, the original path will also be queried by RDT or UI during restore
                    restoreJob.TargetPath = string.Empty;
                }
                else
                {
                    AnalyticsHelper.TrackEvent("RestoreJob", "Restore%20to%20a%20new%20path");
                    // Not checked for emptiness here; forward is disabled while a new destination
                    // has an empty path.
                    restoreJob.TargetPath = this.NewTargetPath;
                }

                // Both sides are cast to byte before comparing; with the options hidden the job
                // falls back to AlwaysReplaceExistingFiles whatever was selected.
                restoreJob.RestoreOption.ConflictOpt = (byte)this.ConflictOptionVisibility == (byte)Visibility.Visible ? this.CurrentConflictOption : ConflictOption.AlwaysReplaceExistingFiles;

                // Reports the option actually put on the job, so a hidden selection is reported as
                // always-replace.
                switch (restoreJob.RestoreOption.ConflictOpt)
                {
                    case ConflictOption.AlwaysReplaceExistingFiles:
                        AnalyticsHelper.TrackEvent("RestoreJob", "Always%20replace%20existing%20files");
                        break;
                    case ConflictOption.RenameToKeepBothFiles:
                        AnalyticsHelper.TrackEvent("RestoreJob", "Rename%20to%20keep%20both%20files");
                        break;
                    case ConflictOption.DontReplaceExistingFiles:
                        AnalyticsHelper.TrackEvent("RestoreJob", "Don't%20replace%20existing%20files");
                        break;
                    case ConflictOption.AskMeWhatToDo:
                        AnalyticsHelper.TrackEvent("RestoreJob", "Ask%20me%20what%20to%20do");
                        break;
                    default:
                        break;
                }

                // HDDVersion restore points are flagged for both the progress window and the
                // result dialog.
                bool isHDD = false;
                if (RestorePoint.Version == LocalFileRestore.DataVersion.HDDVersion)
                {
                    isHDD = true;
                }
                var restoreProcessWindow = new RestoreProcessWindow(restoreJob, isHDD);
                // Owner assignment has its own try so a failure is only logged and the progress
                // window still opens.
                try
                {
                    if (System.Windows.Application.Current != null)
                    {
                        restoreProcessWindow.Owner = System.Windows.Application.Current.MainWindow;
                    }
                }
                catch (Exception ex)
                {
                    LogHelper.UILogger.Error("OnOpenOptions Exception:", ex);
                }
                restoreProcessWindow.ShowWindow();

                // Shown once ShowWindow returns, with the same job and HDD flag; the home view
                // follows only after ShowDialog returns.
                ActionResultDialog actionResultDialog = new ActionResultDialog(restoreJob,isHDD);
                actionResultDialog.ShowDialog();

                //Route to home screen.
                ViewController.Instance.GotoHomeView(null);
            }
            catch (Exception ex)
            {
                LogHelper.UILogger.Error("StartRestore exception.", ex);
            }
        }

        /// <summary>
        /// Only a new-path destination with an empty path blocks forward. Example: false with an
        /// empty path gives false, false with any non-empty path gives true, and true gives true
        /// whatever the path.
        /// </summary>
        private void SetIsCanGoForward()
        {
            if (!isRestoreToOriginal && string.IsNullOrEmpty(newTargetPath))
            {
                CanGoForward = false;
            }
            else
            {
                CanGoForward = true;
            }
        }
        #endregion //Private Functions

        #region INavigationAware Members
        /// <summary>
        /// Returning true lets Prism reuse this instance for every navigation request to this view.
        /// </summary>
        public bool IsNavigationTarget(NavigationContext navigationContext)
        {
            return true;
        }

        public void OnNavigatedFrom(NavigationContext navigationContext)
        {
        }

        public void OnNavigatedTo(NavigationContext navigationContext)
        {
            // The restore point is read with as, so a value of another type gives null; the file
            // list uses a direct cast, which throws for a value of another type.
            this.ComplexParamObject = NavigationExtensions.GetNavigationParameters(navigationContext);
            this.RestorePoint = this.ComplexParamObject[StringConstant.PARAM_KEY_RESTORE_RESTOREPOINTUTILITY] as UIRestorepointData;
            this.pathsToRestore = (IList<RestoreFile>)this.ComplexParamObject[StringConstant.PARAM_KEY_RESTORE_PATHSTORESTORE];

            // CanGoBack mirrors the journal, and is false without one.
            this.navigationJournal = navigationContext.NavigationService.Journal;
            if (null != this.navigationJournal)
            {
                this.CanGoBack = this.navigationJournal.CanGoBack;
            }
            else
            {
                this.CanGoBack = false;
            }
            // Set unconditionally here; Loaded recomputes it when a restore point is present.
            this.CanGoForward = true;
        }
        #endregion //INavigationAware Members
        #region EllemexGuide Tracking Members

        public string ViewName
        {
            get { return "RestoreOptionsView"; }
        }
        public string ViewDescripton
        {
            get { return ResourceProvider.LoadString("IDS_RESTORE_STEP2B_DESC_NEW"); }
        }

        public ImageSource Icon
        {
            get { return null; }
        }

        public int ContextOperationLevelOne
        {
            get { return 3; }
        }

        public int ContextOperationLevelTwo
        {
            get { return 3; }
        }

        /// <summary>
        /// Zero until a destination change sets 4 or a conflict change sets 5.
        /// </summary>
        private int contextOperationLevelThree;
        public int ContextOperationLevelThree
        {
            get { return contextOperationLevelThree; }
        }

        public int ContextOperationLevelFour
        {
            get { return 0; }
        }

        public int ContextScreen
        {
            get { return (int)BackItUp.Infrastructure.Screen.RestoreOverview; }
        }

        public int ContextError
        {
            get { return 0; }
        }

        /// <summary>
        /// The enum name of the current conflict option, for example AlwaysReplaceExistingFiles.
        /// </summary>
        public string ExtraMessage
        {
            get
            {
                return CurrentConflictOption.ToString();
            }
        }

        public string ErrorMessage
        {
            get { return string.Empty; }
        }

        private bool canGoBack;
        public bool CanGoBack
        {
            get
            {
                return this.canGoBack;
            }
            set
            {
                this.canGoBack = value;
                this.RaisePropertyChanged("CanGoBack");
            }
        }

        private bool canGoForward;
        public bool CanGoForward
        {
            get
            {
                return this.canGoForward;
            }
            set
            {
                this.canGoForward = value;
                this.RaisePropertyChanged("CanGoForward");
            }
        }

        #endregion

        #region ICleanup Mmebers

        /// <summary>
        /// Flag for already disposed or not.
        /// </summary>
        private bool _alreadyDisposed = false;

        /// <summary>
        /// Dispose method.
        /// </summary>
        public void Cleanup()
        {
            // Suppressing finalization after cleanup keeps the finalizer from calling
            // Cleanup(false) later.
            this.Cleanup(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Clean up or Dispose actions.
        /// </summary>
        /// <param name="isCleanup">if set to <c>true</c> [is cleanup].</param>
        protected virtual void Cleanup(bool isCleanup)
        {
            // After the first call, further calls from Cleanup or the finalizer do nothing.
            if (this._alreadyDisposed)
            {
                //Just return.
                return;
            }

            this._alreadyDisposed = true;
        }

        /// <summary>
        /// Finalizes an instance of the <see cref="RestoreOptionsViewModel"/> class.
        /// </summary>
        ~RestoreOptionsViewModel()
        {
           // Do not re-create clean-up code here.
            Cleanup(false);
        }
        #endregion
    }
}
