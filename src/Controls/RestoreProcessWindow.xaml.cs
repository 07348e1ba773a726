/*
 * Shows a modal progress window that starts one restore job, counts its elapsed seconds and closes
 * when the job ends. The constructor that takes a job sets the bindable display properties. Loaded
 * subscribes to the job's start and end events and then adds and force-starts the job. The start
 * event launches a one-second counter thread, and the end event stops it and closes the window on
 * the UI thread. Closing, the abort command and Alt+F4 all route through OnAbort, which
 * force-stops a running job or closes at once when the job is not running.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using System.Threading;
using BackItUp.Theme.CustomControl;
using BackItUp.Infrastructure.CommonUtility;
using BIUCore.Models;
using Microsoft.Practices.Prism.Commands;

namespace BackItUp.Modules.Restore.Controls
{
    public partial class RestoreProcessWindow : NormalWindow, INotifyPropertyChanged
    {
        public RestoreProcessWindow()
        {
            // Set before InitializeComponent so bindings created there read an empty string rather
            // than null.
            jobInProgress = string.Empty;
            InitializeComponent();
            // The window is its own binding source; each property below raises PropertyChanged so
            // the XAML refreshes.
            this.DataContext = this;

            AbortCommand = new DelegateCommand(OnAbort, CanExcute);
        }

        public RestoreProcessWindow(RestoreJob restoreJob, bool isOldDrive = false)
            : this()
        {
            this.DefaultJob = restoreJob;

            // A disk target shows an indeterminate progress
            this.IsIndeterminate = (DefaultJob.JobTarget == JobTarget.Disk);

            // Populate popup window text
            if (isOldDrive)
            {
                // With the old-drive flag, remaining time is hidden for every target; otherwise
                // only a Disk target hides it.
                RemainingTimeVisibility = Visibility.Collapsed;
            }
            else
            {
                RemainingTimeVisibility = (DefaultJob.JobTarget == JobTarget.Disk) ? Visibility.Collapsed : Visibility.Visible;
            }

            string tmpJobInprogressMessage =
                Utilities.Common.ResourceProvider.LoadString("IDS_JOB_RUNNING");
            // For a Disk target, [JOB_NAME] becomes the online-copy text instead of the job name;
            // for example, a job named Photos on a non-Disk target shows the running message with
            // Photos.
            tmpJobInprogressMessage = Utilities.Common.ResourceProvider.ReplacePlaceHolder(tmpJobInprogressMessage,
                "[JOB_NAME]",
                (DefaultJob.JobTarget == JobTarget.Disk) ? Utilities.Common.ResourceProvider.LoadString("IDS_BACKUP_ONLINE_COPY") : DefaultJob.JobName);

            JobInProgress = tmpJobInprogressMessage;
        }

        // Register and start the restore job.
        private void PopupWindow_Loaded(object sender, RoutedEventArgs e)
        {
            if (this.DefaultJob != null)
            {
                // Handlers are attached before the job is added and started so its start and end
                // events are not missed.
                this.DefaultJob.JobStatus.JobStartEventHandler += JobStatus_JobStartEventHandler;
                this.DefaultJob.JobStatus.JobEndEventHandler += JobStatus_JobEndEventHandler;

                #region NLog
                NLogger.LogHelper.UILogger.DebugFormat("AddRestoreJob Job: {0}", this.DefaultJob);
                #endregion

                BIUCore.DataManager.UIJobManagerInstance.AddRestoreJob(this.DefaultJob);

                #region NLog
                NLogger.LogHelper.UILogger.DebugFormat("ForceStart Job: {0}", this.DefaultJob);
                #endregion

                BIUCore.DataManager.UIJobManagerInstance.ForceStart(this.DefaultJob,
                (Action)(() =>
                {
                    // The callback maps the job type to four operation codes and sends a tracking
                    // record with them, using zeros and empty strings for the remaining fields.
                    Tuple<int, int, int, int> restoreOperation = JobUtility.JobTypeToNeroGuideRunOperation(this.DefaultJob.Type);

                    BackItUp.Infrastructure.NeroAPIWrapper.NeroGuideHelper.SendNeroGuideTracking(
                        new BackItUp.Infrastructure.Models.NeroGuideTracking(
                            restoreOperation.Item1, restoreOperation.Item2, restoreOperation.Item3, restoreOperation.Item4, 0, 0, string.Empty, string.Empty));
                }));
            }
        }

        private void PopupWindow_Unloaded(object sender, RoutedEventArgs e)
        {
            // Unloading stops the counter and detaches both handlers so the job no longer calls
            // into this window.
            StopComputeElapsedTime();

            if (this.DefaultJob != null)
            {
                this.DefaultJob.JobStatus.JobStartEventHandler -= JobStatus_JobStartEventHandler;
                this.DefaultJob.JobStatus.JobEndEventHandler -= JobStatus_JobEndEventHandler;
            }
        }

        void JobStatus_JobEndEventHandler(object sender, JobStatusChangedEventArgs e)
        {
            // The end event may arrive off the UI thread, so closing is posted to the dispatcher;
            // base.OnClose skips this class's override, which would otherwise call OnAbort on the
            // finished job.
            Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, (System.Action)delegate
            {
                StopComputeElapsedTime();
                base.OnClose();
            });
        }

        void JobStatus_JobStartEventHandler(object sender, JobStatusChangedEventArgs e)
        {
            // Each start event launches a new counter thread.
            ComputeElapsedTime();
        }

        /// <summary>
        /// Show the restore process window
        /// </summary>
        public bool? ShowWindow()
        {
            return this.ShowDialog();
        }

        public RestoreJob DefaultJob
        {
            get { return this.defaultJob; }
            set
            {
                this.defaultJob = value;
                OnPropertyChanged("DefaultJob");
            }
        }

        private RestoreJob defaultJob;

        public bool IsPressCloseBtn
        {
            get { return this.isPressCloseBtn; }
            set
            {
                this.isPressCloseBtn = value;
                OnPropertyChanged("IsPressCloseBtn");
            }
        }
        private bool isPressCloseBtn;

        public string JobInProgress
        {
            get
            {
                return jobInProgress;
            }
            set
            {
                jobInProgress = value;
                OnPropertyChanged("JobInProgress");
            }
        }
        private string jobInProgress;

        public double TimeToElapsed
        {
            get
            {
                return timeToElapsed;
            }
            set
            {
                timeToElapsed = value;
                OnPropertyChanged("TimeToElapsed");
            }
        }
        private double timeToElapsed;

        public bool IsIndeterminate
        {
            get
            {
                return isIndeterminate;
            }
            set
            {
                isIndeterminate = value;
                OnPropertyChanged("IsIndeterminate");
            }
        }
        private bool isIndeterminate;

        public Visibility RemainingTimeVisibility
        {
            get { return remainingTimeVisibility; }
            set
            {
                remainingTimeVisibility = value;
                OnPropertyChanged("RemainingTimeVisibility");
            }
        }
        private Visibility remainingTimeVisibility;

        #region privates

        #region fields
        private bool isCancelCompute;
        #endregion

        #region Command
        public ICommand AbortCommand { get; private set; }
        #endregion

        #region INotifyPropertyChanged Members
        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            // Copied to a local so that a handler removed on another thread between the check and
            // the call cannot leave it null.
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

        private void OnAbort()
        {
            if (this.DefaultJob == null)
            {
                return;
            }

            // Only a job that is really running is force-stopped, and in that case this method
            // leaves the window open; a job that never ran closes the window directly.
            if (this.DefaultJob.GetIsJobRealRunning())
            {
                Tuple<int, int, int, int> stopOperation = JobUtility.JobTypeToNeroGuideCancelOperation(this.DefaultJob.Type);
                BackItUp.Infrastructure.Models.NeroGuideTracking tracking 
                    = new BackItUp.Infrastructure.Models.NeroGuideTracking(
                            stopOperation.Item1, stopOperation.Item2, stopOperation.Item3, stopOperation.Item4, 0, 0, string.Empty, string.Empty);

                BIUCore.DataManager.UIJobManagerInstance.ForceStop(this.DefaultJob, () =>
                {
                    BackItUp.Infrastructure.NeroAPIWrapper.NeroGuideHelper.SendNeroGuideTracking(
                            tracking);
                });
            }
            else
            {
                // Job never executed, close this window
                base.OnClose();
            }
        }

        /// <summary>
        /// Stop the timer and abort a running job before closing
        /// </summary>
        protected override void OnClose()
        {
            StopComputeElapsedTime();
            // Records that the user asked to close, before any abort is attempted.
            this.IsPressCloseBtn = true;

            if (this.DefaultJob != null)
            {
                // Stop the job before closing
                this.OnAbort();
                // With a job, this override never closes the window itself; OnAbort either closes
                // it or stops the running job.
                return;
            }

            // Close this window
            base.OnClose();
        }

        /// <summary>
        /// A new thread to computing the total elapsed time
        /// </summary>
        private void ComputeElapsedTime()
        {
            // The flag is checked after each one-second sleep and increment, so stopping at 2.5
            // seconds lets the value reach 3 before the thread exits.
            Thread countTime = new Thread(delegate()
            {
                this.TimeToElapsed = 0;

                while (true)
                {
                    Thread.Sleep(1000);
                    this.TimeToElapsed += 1;
                    // Locks on the window, shared with StopComputeElapsedTime, around reads and
                    // writes of isCancelCompute.
                    lock (this)
                    {
                        if (this.isCancelCompute == true)
                        {
                            break;
                        }
                    }
                }
            });

            // A background thread does not keep the process alive if the window goes away while it
            // is counting.
            countTime.IsBackground = true;
            countTime.Start();
        }

        private void StopComputeElapsedTime()
        {
            lock (this)
            {
                this.isCancelCompute = true;
            }
        }

        private void NormalWindow_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Matches when the event's key states equal F4's current states and Alt is the only
            // modifier held.
            if ((e.KeyStates == Keyboard.GetKeyStates(Key.F4) &&
                Keyboard.Modifiers == ModifierKeys.Alt))
            {
                this.AbortCommand.Execute(null);
                // Marked handled so the window's default Alt+F4 close does not run; the abort
                // command is used instead.
                e.Handled = true;
            }

        }
        #endregion
    }
}
