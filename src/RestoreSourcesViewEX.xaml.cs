using System;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using BackItUp.Common;
using BackItUp.Infrastructure.Interface;
using BackItUp.Modules.Restore.Controls.Helpers;
using LocalFileRestore;

namespace BackItUp.Modules.Restore
{    
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class RestoreSourcesViewEX : UserControl,ICleanup
    {
        public RestoreSourcesViewEX()
        {
            this.InitializeComponent();
        }

        [Import]
        public RestoreSourcesViewModelEX ViewModel
        {
            get
            {
                return this.DataContext as RestoreSourcesViewModelEX;
            }
            set
            {
                this.DataContext = value;
            }
        }
        /// <summary>
        /// The image animation is disposed once the view has loaded, after the view model's Loaded
        /// handler has run.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            AnalyticsHelper.TrackPageView(AnalyticsHelper.Screens.Restore);
            ViewModel.Loaded(sender, e);
            imageAnimation.Dispose();
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
           ViewModel.Unloaded(sender, e);
        }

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
            this.Cleanup(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Clean up or Dispose actions.
        /// </summary>
        /// <param name="isCleanup">if set to <c>true</c> [is cleanup].</param>
        protected virtual void Cleanup(bool isCleanup)
        {
            if (this._alreadyDisposed)
            {
                //Just return.
                return;
            }

            // The view model is only cleaned up on an explicit call. It is skipped from the
            // finalizer, where other managed objects may already have been finalized.
            if (isCleanup && null != ViewModel)
            {
                ViewModel.Cleanup();
            }

            this._alreadyDisposed = true;
        }

        /// <summary>
        /// Finalizes an instance of the <see cref="RestoreSourcesViewEX"/> class.
        /// </summary>
        ~RestoreSourcesViewEX()
        {
            // Do not re-create clean-up code here.
            // Calling Cleanup(false)
            Cleanup(false);
        }
        #endregion
    }
}
