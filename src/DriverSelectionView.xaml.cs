/*
 * Code-behind for the drive selection panel. MEF imports the shared DriverSelectionViewModel into
 * the DataContext, and the ViewModel property casts it back, giving null for any other context.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using BackItUp.Modules.Restore.Models;
using BackItUp.Infrastructure;
using BackItUp.Modules.Restore.Event;
using BIUCore.Models;
using Utilities.Common;
using System.ComponentModel.Composition;

namespace BackItUp.Modules.Restore
{
    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public partial class DriverSelectionView : UserControl
    {
        public DriverSelectionView()
        {
            InitializeComponent();
        }

        [Import]
        public DriverSelectionViewModel ViewModel
        {
            get { return this.DataContext as DriverSelectionViewModel; }
            set { this.DataContext = value; }
        }

        ~DriverSelectionView()
        {
        }
    }
}
