/*
 * Code-behind for the online account prompt. MEF imports the shared LoginOnlineViewModel into the
 * DataContext, and the ViewModel property casts it back, giving null for any other context.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Utilities.Common;
using BackItUp.Infrastructure;
using System.ComponentModel.Composition;
using BackItUp.Modules.Restore.Event;
using Microsoft.Practices.Prism.Regions;
namespace BackItUp.Modules.Restore
{
    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public partial class LoginOnlineView : UserControl
    {
        public LoginOnlineView()
        {
            InitializeComponent();
        }

        [Import]
        public LoginOnlineViewModel ViewModel
        {
            get { return this.DataContext as LoginOnlineViewModel; }
            set { this.DataContext = value; }
        }
    }
}
