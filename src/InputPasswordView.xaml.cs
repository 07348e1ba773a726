/*
 * Code-behind for the password prompt. It focuses the password box whenever the control loads, and
 * on Enter it passes the typed password to the shared InputPasswordViewModel and runs its login
 * command.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;

using Microsoft.Practices.Prism.Regions;
using BackItUp.Infrastructure;
using BackItUp.Modules.Restore.Models;
using BIUCore.Models;
using Utilities.Common;
using Utilities;
using System.ComponentModel.Composition;
using BackItUp.Modules.Restore.Event;
using Microsoft.Practices.Prism.Events;
using BackItUp.Theme.CustomControl;

namespace BackItUp.Modules.Restore
{
    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public partial class InputPasswordView : UserControl
    {
        public InputPasswordView()
        {
            InitializeComponent();

            // The handler runs on every load, so the box is focused each time the view is shown
            // again, not only the first time.
            this.Loaded += new RoutedEventHandler((object sender, RoutedEventArgs obj) =>
            {
                txtPwd.Focus();
            });
        }

        [Import]
        public InputPasswordViewModel ViewModel
        {
            get { return this.DataContext as InputPasswordViewModel; }
            set { this.DataContext = value; }
        }

        ~InputPasswordView()
        {
        }

        private void PasswordBox_KeyDown(object sender, KeyEventArgs e)
        {
            // Any key other than Enter returns at once, so ordinary typing never reaches the view
            // model.
            if (e.Key != Key.Return)
            {
                return;
            }
            // A PasswordBox offers no binding, so the typed password is handed on here.
            ViewModel.Password = txtPwd.Password;
            ViewModel.LoginCommand.Execute(null);
        }
    }
}
