/*
 * Code-behind for the restore options view, with a new instance for each import. MEF supplies the
 * view model, which is kept as the DataContext. On load the view logs a page view and then
 * forwards the event to the view model, and on unload it forwards that event too. Cleanup releases
 * the view model once.
 */
using System;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Microsoft.Practices.Prism.Regions;

using BackItUp.Infrastructure.Interface;

namespace BackItUp.Modules.Restore
{
    /// <summary>
    /// Interaction logic for RestoreOptionsView.xaml
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class RestoreOptionsView : UserControl, ICleanup
    {
        #region Disposable pattern implements
        private bool _alreadyDisposed = false;
        #endregion

        public RestoreOptionsView()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            //Provide Analytics for "ALL RESTORE OPTIONS" event
            Common.AnalyticsHelper.TrackPageView(Common.AnalyticsHelper.Screens.RestoreOptions);

            this.ViewModel.Loaded(sender, e);
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            this.ViewModel.Unloaded(sender, e);
        }

        /// <summary>
        /// Stored only as the DataContext, so reading it returns null if the DataContext holds
        /// anything else.
        /// </summary>
        [Import]
        public RestoreOptionsViewModel ViewModel 
        { 
            get 
            { 
                return this.DataContext as RestoreOptionsViewModel; 
            } 
            set 
            { 
                this.DataContext = value; 
            } 
        }

        #region IDisposable pattern implementation

        public void Cleanup()
        {
            Cleanup(true);
            // Explicit cleanup has already run, so the finalizer is skipped.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The flag makes repeat calls do nothing. From the finalizer, isCleanup is false, so the
        /// view model is left alone and only the flag is set.
        /// </summary>
        protected virtual void Cleanup(bool isCleanup)
        {
            if (_alreadyDisposed) return;
            if (isCleanup)
            {
                if (this.ViewModel != null)
                {
                    this.ViewModel.Cleanup();
                }
            }
            _alreadyDisposed = true;
        }

        ~RestoreOptionsView()
        {
            this.Cleanup(false);
        }

        #endregion IDisposable pattern implementation
    }
}
