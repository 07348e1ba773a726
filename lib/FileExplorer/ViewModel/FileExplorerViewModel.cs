using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BIUCore.Models;
using FileExplorer.Model;

namespace FileExplorer.ViewModel
{
    /// <summary>
    /// The tree of a restore point's data folder, where the user checks what to restore.
    /// </summary>
    public class FileExplorerViewModel : IDisposable
    {
        public FileExplorerViewModel()
        {
            RootFolder = new FolderItem(string.Empty, string.Empty);
            SearchViewModel = new SearchViewModel(this);
        }

        /// <summary>
        /// The root; its Items are the data folder's entries.
        /// </summary>
        public FolderItem RootFolder { get; private set; }

        public SearchViewModel SearchViewModel { get; private set; }

        /// <summary>
        /// Builds the tree of the job's data folder (LastBackupFile.NbixFilePath, which the parser
        /// sets); a null job or a missing folder gives an empty root.
        /// </summary>
        public void LoadExplorerByJob(BackupJob job)
        {
            string folder = job == null ? null : job.LastBackupFile.NbixFilePath;
            bool exists = !string.IsNullOrEmpty(folder) && Directory.Exists(folder);

            // The root stays the same object, so a view bound to its items sees the new tree.
            RootFolder.IsChecked = false;
            RootFolder.Items.Clear();
            if (exists)
            {
                AddChildren(RootFolder, folder);
            }
        }

        /// <summary>
        /// The paths (relative to the data folder) of each checked file and each wholly checked
        /// folder (not its children then).
        /// </summary>
        public IEnumerable<string> GetCheckedPaths()
        {
            return GetCheckedItems().Select(i => i.FullPath).ToList();
        }

        /// <summary>
        /// The checked paths with '/' separators.
        /// </summary>
        public IList<string> GetCloudFilePath()
        {
            return GetCheckedItems().Select(i => i.FullPath.Replace(Path.DirectorySeparatorChar, '/')).ToList();
        }

        /// <summary>
        /// Clears the tree.
        /// </summary>
        public void Dispose()
        {
            RootFolder.Items.Clear();
        }

        internal IEnumerable<IFile> GetCheckedItems()
        {
            var result = new List<IFile>();
            CollectChecked(RootFolder, result);
            return result;
        }

        private static void CollectChecked(FolderItem folder, List<IFile> result)
        {
            foreach (FileBase item in folder.Items)
            {
                if (item.IsChecked == true)
                {
                    result.Add(item);
                }
                else if (item.IsChecked == null && item is FolderItem)
                {
                    CollectChecked((FolderItem)item, result);
                }
            }
        }

        private static void AddChildren(FolderItem parent, string folder)
        {
            var directories = new DirectoryInfo(folder).GetDirectories().OrderBy(d => d.Name, StringComparer.OrdinalIgnoreCase);
            foreach (DirectoryInfo directory in directories)
            {
                var item = new FolderItem(directory.Name, Path.Combine(parent.FullPath, directory.Name)) { Parent = parent };
                parent.Items.Add(item);
                AddChildren(item, directory.FullName);
            }

            var files = new DirectoryInfo(folder).GetFiles().OrderBy(f => f.Name, StringComparer.OrdinalIgnoreCase);
            foreach (FileInfo file in files)
            {
                parent.Items.Add(new FileItem(file.Name, Path.Combine(parent.FullPath, file.Name)) { Parent = parent });
            }
        }
    }

    /// <summary>
    /// The explorer has no search here: IsSearchEnabled stays false and GetCheckedItems gives
    /// the checked items of the tree.
    /// </summary>
    public class SearchViewModel
    {
        private readonly FileExplorerViewModel explorer;

        internal SearchViewModel(FileExplorerViewModel explorer)
        {
            this.explorer = explorer;
        }

        public bool IsSearchEnabled
        {
            get { return false; }
        }

        public bool IsSearchCompleted
        {
            get { return false; }
        }

        /// <summary>
        /// Each checked file and each wholly checked folder.
        /// </summary>
        public IEnumerable<IFile> GetCheckedItems()
        {
            return explorer.GetCheckedItems();
        }
    }
}
