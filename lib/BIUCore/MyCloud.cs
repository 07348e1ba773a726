/*
 * Tells Notify's handlers when the cloud accounts file in the job folder is created, changed,
 * renamed or deleted. The first handler added starts one FileSystemWatcher. If the job folder is
 * unset or missing at that point, no watcher starts, and each later add tries again. The sync lock
 * guards both the handler list and the watcher.
 */
using System;
using System.IO;
using BIUCore.Cloud;

namespace BIUCore
{
    /// <summary>
    /// Raises Notify when the cloud accounts file (CloudAccounts.xml in the job folder) changes.
    /// The watcher starts when the first handler is added.
    /// </summary>
    public class MyCloud
    {
        /// <summary>
        /// Because StartWatcher runs under this lock, two handlers added at the same moment still
        /// start only one watcher.
        /// </summary>
        private readonly object sync = new object();
        private CloudNotifyEventHandler notify;
        private FileSystemWatcher watcher;

        /// <summary>
        /// Raised when the cloud accounts file is created, changed, renamed or deleted.
        /// </summary>
        public event CloudNotifyEventHandler Notify
        {
            add
            {
                lock (sync)
                {
                    notify += value;
                    StartWatcher();
                }
            }
            remove
            {
                lock (sync)
                {
                    // Removing the last handler leaves the watcher running. Its events then find
                    // notify null and do nothing.
                    notify -= value;
                }
            }
        }

        private void StartWatcher()
        {
            if (watcher != null)
            {
                return;
            }

            string folder = DataManager.JobFolder;
            if (folder == null || !Directory.Exists(folder))
            {
                return;
            }

            var fileWatcher = new FileSystemWatcher(folder, CloudManager.CloudAccountsFileName);
            // FileName covers creates, deletes and renames. LastWrite and Size cover changes to
            // the contents.
            fileWatcher.NotifyFilter = NotifyFilters.FileName | NotifyFilters.LastWrite | NotifyFilters.Size;
            fileWatcher.Changed += OnFileChanged;
            fileWatcher.Created += OnFileChanged;
            fileWatcher.Deleted += OnFileChanged;
            fileWatcher.Renamed += OnFileChanged;
            fileWatcher.EnableRaisingEvents = true;
            watcher = fileWatcher;
        }

        private void OnFileChanged(object sender, FileSystemEventArgs e)
        {
            CloudNotifyEventHandler handler;
            lock (sync)
            {
                // The handlers are copied under the lock and called outside it, on the watcher's
                // thread. This way, adding or removing handlers on another thread never waits for
                // a running handler.
                handler = notify;
            }
            if (handler != null)
            {
                handler(this, new CloudNotifyEventArgs());
            }
        }
    }
}
