/*
 * Code-behind for the content explorer panel. MEF imports the shared view model into the
 * DataContext, and the ViewModel property reads it back from there. Callers get the checked paths
 * and the cloud file paths from the view model's file explorer, and the control's Loaded and
 * Unloaded events are forwarded to the view model.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.ComponentModel.Composition;
using BIUCore.Models;
using Utilities.Common;
using Utilities;


namespace BackItUp.Modules.Restore
{
    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public partial class ContentExplorerView : UserControl
    {
        public ContentExplorerView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// ToList copies the checked paths into a new list, so later changes in the explorer do not
        /// alter the list the caller already holds.
        /// </summary>
        public IList<string> GetSourceList()
        {
            return ViewModel.FileExplorerViewModel.GetCheckedPaths().ToList();
        }

        public IList<string> GetCloudFilePath()
        {
            return ViewModel.FileExplorerViewModel.GetCloudFilePath();
        }

        /// <summary>
        /// The event is forwarded only while the DataContext is a ContentExplorerViewModel; with
        /// any other context, ViewModel is null and the event is dropped.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (ViewModel != null)
            {
                ViewModel.Loaded(sender, e);
            }
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            if (ViewModel != null)
            {
                ViewModel.Unloaded(sender, e);
            }
        }

        [Import]
        public ContentExplorerViewModel ViewModel
        {
            get { return this.DataContext as ContentExplorerViewModel; }
            set { this.DataContext = value; }
        }
    }
}
