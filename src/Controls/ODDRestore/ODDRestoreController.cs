/*
 * Answers ask-type dialog requests that the job manager raises during a disc restore. A single
 * lazily built instance subscribes in Init and unsubscribes in Uninit. Between those calls, each
 * ShowDialog event shows either a file replace window for an overwrite conflict or a folder
 * browser for a changed location. The user's choice and a result code are written back into the
 * event arguments, and that is how the raiser reads the answer.
 */
using System;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Threading;
using BackItUp.Theme.CustomControl;
using BIUCore;
using BIUCore.Models;
using BackItUp.NLogger;
using BIUCore.Event;
using Utilities.Common;

namespace BackItUp.Modules.Restore.Controls.ODDRestore
{
    public sealed class ODDRestoreController
    {
        private ODDRestoreController() { }

        public static ODDRestoreController Instance
        {
            get
            {
                return Nested.instance;
            }
        }

        /// <summary>
        /// The explicit static constructor stops the CLR from initializing this type early, so the
        /// instance is built on the first read of Instance and the runtime creates it only once.
        /// </summary>
        class Nested
        {
            static Nested() { }
            internal static readonly ODDRestoreController instance = new ODDRestoreController();
        }

        /// <summary>
        /// Non-null only while a replace window is open; because ShowDialog runs a nested message
        /// loop, a second overwrite request arriving then finds this set and shows nothing.
        /// </summary>
        FileReplaceWindow window_ReplaceFile;

        public bool Init()
        {
            if (DataManager.UIJobManagerInstance != null)
            {
                DataManager.UIJobManagerInstance.ShowDialog += new BIUCore.Event.ShowDialogEventHandler(UIJobManagerInstance_ShowDialog);
            }
            return true;
        }

        public void Uninit()
        {
            if (DataManager.UIJobManagerInstance != null)
            {
                DataManager.UIJobManagerInstance.ShowDialog -= new BIUCore.Event.ShowDialogEventHandler(UIJobManagerInstance_ShowDialog);
            }
        }

        private void UIJobManagerInstance_ShowDialog(object sender, BIUCore.Event.ShowDialogEventArgs e)
        {
            try
            {
                NLogger.LogHelper.UILogger.DebugFormat("Receive UIJobManagerInstance_ShowDialog, ActionType is {0}, ActionEvent is {1}",
                    e.ActionType.ToString(), e.ActionEvent.ToString());

                // Only questions get an answer; any other action type leaves ResultCode untouched.
                if (e.ActionType != BIUCore.Event.ActionType.Ask)
                    return;

                switch (e.ActionEvent)
                {
                    case ActionEvent.OverWrite:
                        // Invoke blocks until the delegate has run on the UI thread, so
                        // SelectedAction is already set when ResultCode is written below; if a
                        // window was already open, the action is left unchanged but the result is
                        // still DialogOk.
                        Application.Current.Dispatcher.Invoke(DispatcherPriority.Background, (Action)delegate
                        {
                            if (window_ReplaceFile == null)
                            {
                                window_ReplaceFile = new FileReplaceWindow(e.ActionUtility.Conflict);
                                window_ReplaceFile.ShowDialog();
                                e.ActionUtility.SelectedAction = window_ReplaceFile.GetFileConflictAction();
                                window_ReplaceFile = null;
                            }
                        });
                        
                        e.ResultCode = ShowDialogResult.DialogOk;
                        break;
                    case ActionEvent.ChangeFolder:
                        Application.Current.Dispatcher.Invoke(DispatcherPriority.Background, (Action)delegate
                        {
                            e.ActionUtility.SelectedPath = Browse(e.ActionUtility);
                        });
                        // An empty path, from a cancelled dialog or a failed Browse, becomes
                        // Cancel; any chosen folder becomes DialogOk.
                        e.ResultCode = string.IsNullOrEmpty(e.ActionUtility.SelectedPath) ? ShowDialogResult.Cancel : ShowDialogResult.DialogOk;
                        break;
                }
            }
            catch(Exception ex)
            {
                // A failure still sets DialogOk rather than leaving the result unset.
                e.ResultCode = ShowDialogResult.DialogOk;
                LogHelper.UILogger.Debug("Exception in ODDRestoreController.UIJobManagerInstance_ShowDialog",ex);
            }
        }

        private string Browse(ODDRestoreActionUtility utility)
        {
            // A disc image source asks for the disc volume label and any other source asks for the
            // backup folder; the %s placeholder then takes SourceName.
            string strBrowseMessage = 
                     utility.SourceType == RestoreSourceType.BIUISO ?
                     ResourceProvider.LoadString("IDS_GET_DISC_VOLUME_LABEL") : 
                     ResourceProvider.LoadString("IDS_BACKUP_FOLDER_LOCATION_MSG");

            strBrowseMessage = strBrowseMessage.Replace("%s", utility.SourceName);

            try
            {
                System.Windows.Forms.FolderBrowserDialog folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();

                folderBrowserDialog.Description = strBrowseMessage;

                folderBrowserDialog.ShowNewFolderButton = true;
                // The dialog opens at the source's drive, with ShellWin32Window passed as its
                // owner.
                folderBrowserDialog.SelectedPath = utility.Drive;
                System.Windows.Forms.IWin32Window shellWindow = new ShellWin32Window();
                if (folderBrowserDialog.ShowDialog(shellWindow) == System.Windows.Forms.DialogResult.OK)
                {
                    return folderBrowserDialog.SelectedPath;
                }
            }
            catch { }

            return string.Empty;
        }
    }
}
