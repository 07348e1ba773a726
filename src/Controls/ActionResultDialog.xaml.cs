using System;
using System.Windows;
using System.Windows.Interop;
using BIUCore.Models;
using Utilities.Common;

namespace BackItUp.Modules.Restore.Controls
{
    /// <summary>
    /// Shows the result of a finished restore job: its name, whether it succeeded and how many
    /// files it restored, with an OK button that closes the dialog.
    /// </summary>
    public partial class ActionResultDialog : Window
    {
        /// <summary>
        /// isHDD is accepted for the caller's sake; the dialog shows the same text for every data
        /// version.
        /// </summary>
        public ActionResultDialog(RestoreJob restoreJob, bool isHDD)
        {
            InitializeComponent();

            this.Title = ResourceProvider.AppTitle;
            this.buttonOk.Content = ResourceProvider.LoadString("IDS_OK");

            bool isSucceeded = restoreJob.JobStatus.IsSucceeded;
            string text = ResourceProvider.LoadString(isSucceeded ? "IDS_RESTORE_RESULT_SUCCEEDED" : "IDS_RESTORE_RESULT_FAILED");
            text = ResourceProvider.ReplacePlaceHolder(text, "[JOB_NAME]", restoreJob.JobName);
            this.textBlockResult.Text = text.Replace("{0}", restoreJob.JobStatus.ProcessedCount.ToString());

            // The main window can own the dialog only once it has been shown (it has a handle),
            // and never when this dialog became the main window itself.
            Window mainWindow = Application.Current != null ? Application.Current.MainWindow : null;
            if (mainWindow != null && mainWindow != this && new WindowInteropHelper(mainWindow).Handle != IntPtr.Zero)
            {
                this.Owner = mainWindow;
                this.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            }
            else
            {
                this.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            }
        }

        private void buttonOk_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
