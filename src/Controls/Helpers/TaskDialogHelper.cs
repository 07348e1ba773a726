using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using Utilities.Common;

namespace BackItUp.Modules.Restore.Controls.Helpers
{
    /// <summary>
    /// A yes/no confirm dialog with an optional "do not show again" check box.
    /// </summary>
    public static class TaskDialogHelper
    {
        /// <summary>
        /// Shows the dialog modally. Returns true when yes was clicked, false otherwise (no, Esc or
        /// closing the window). isChecked is the state of the check box, which is shown only when
        /// showCheckBox is true. A null owner falls back to the application's main window when it
        /// has been shown.
        /// </summary>
        public static bool? ShowTaskDialog(string title, string description, string yesText, string noText, Window owner, double width, bool showCheckBox, out bool isChecked)
        {
            Window dialog = new Window();
            dialog.Title = title;
            dialog.Width = width;
            dialog.SizeToContent = SizeToContent.Height;
            dialog.ResizeMode = ResizeMode.NoResize;
            dialog.ShowInTaskbar = false;

            StackPanel panel = new StackPanel();
            panel.Margin = new Thickness(16);

            TextBlock descriptionBlock = new TextBlock();
            descriptionBlock.Text = description;
            descriptionBlock.TextWrapping = TextWrapping.Wrap;
            panel.Children.Add(descriptionBlock);

            CheckBox checkBox = new CheckBox();
            checkBox.Content = ResourceProvider.LoadString("IDS_DO_NOT_SHOW_AGAIN");
            checkBox.Margin = new Thickness(0, 12, 0, 0);
            checkBox.Visibility = showCheckBox ? Visibility.Visible : Visibility.Collapsed;
            panel.Children.Add(checkBox);

            StackPanel buttons = new StackPanel();
            buttons.Orientation = Orientation.Horizontal;
            buttons.HorizontalAlignment = HorizontalAlignment.Right;
            buttons.Margin = new Thickness(0, 16, 0, 0);

            Button yesButton = new Button();
            yesButton.Content = yesText;
            yesButton.IsDefault = true;
            yesButton.MinWidth = 80;
            yesButton.Click += (sender, e) => { dialog.DialogResult = true; };
            buttons.Children.Add(yesButton);

            // IsCancel closes a modal window with DialogResult false, on click and on Esc.
            Button noButton = new Button();
            noButton.Content = noText;
            noButton.IsCancel = true;
            noButton.MinWidth = 80;
            noButton.Margin = new Thickness(8, 0, 0, 0);
            buttons.Children.Add(noButton);

            panel.Children.Add(buttons);
            dialog.Content = panel;

            if (owner == null && Application.Current != null)
            {
                owner = Application.Current.MainWindow;
            }
            // A window can own the dialog only once it has been shown (it has a handle).
            if (owner != null && owner != dialog && new WindowInteropHelper(owner).Handle != IntPtr.Zero)
            {
                dialog.Owner = owner;
                dialog.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            }
            else
            {
                dialog.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            }

            bool? result = dialog.ShowDialog();
            isChecked = checkBox.IsChecked == true;
            return result;
        }
    }

    /// <summary>
    /// Sizes shared by the module's dialogs.
    /// </summary>
    public static class ControlHelper
    {
        public const double TASKDIALOG_MESSAGEBOX_WIDTH = 420;
    }
}
