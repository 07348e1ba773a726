/*
 * Loads a backup's file tree into FileExplorerViewModel and checks tri-state checking. A checked
 * file leaves its folders partly checked (null), and once every child is checked the folder is
 * checked. The checked paths then collapse to that folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BIUCore.Models;
using FileExplorer.Model;
using FileExplorer.ViewModel;
using LocalFileRestore;
using Xunit;

namespace BackItUp.Modules.Restore.Tests
{
    /// <summary>
    /// Picking files in the tree of a restore point's data folder.
    /// </summary>
    public class FileExplorerTests
    {
        /// <summary>
        /// Finds the one child folder of that name; Single throws if there are none or several.
        /// </summary>
        static FolderItem Folder(FolderItem parent, string name)
        {
            return (FolderItem)parent.Items.Single(i => i.Name == name);
        }

        [Fact]
        public void ACheckedFileChecksItsFolderPartlyAndIsRestored()
        {
            string folder = TestJobs.NewFolder("explorer");
            string file = TestJobs.Write(folder, "Docs", "CurrentFormat", TestJobs.Backup("Docs", new DateTime(2026, 1, 1)), "C/Docs/a.txt", "C/Docs/b.txt", "C/e.txt");
            FileExplorerViewModel explorer = new FileExplorerViewModel();
            explorer.LoadExplorerByJob((BackupJob)DataFileParser.CreateParser(file).LoadJob());
            FolderItem docs = Folder(Folder(explorer.RootFolder, "C"), "Docs");
            IFile a = docs.Items.Single(i => i.Name == "a.txt");
            List<IFile> changed = new List<IFile>();
            EventHandler<ContentEventArgs<IFile>> handler = (sender, e) => changed.Add(e.Content);
            // ItemCheckedChanged is static, so the handler is removed in finally to keep it from
            // collecting events raised by other tests.
            FileBase.ItemCheckedChanged += handler;
            try
            {
                a.IsChecked = true;
            }
            finally
            {
                FileBase.ItemCheckedChanged -= handler;
            }

            Assert.Null(docs.IsChecked);
            Assert.Null(explorer.RootFolder.IsChecked);
            Assert.Contains(a, changed);
            // Only the file is reported, with its path joined by the platform separator.
            Assert.Equal(new[] { Path.Combine("C", "Docs", "a.txt") }, explorer.GetCheckedPaths());

            docs.Items.Single(i => i.Name == "b.txt").IsChecked = true;

            Assert.True(docs.IsChecked);
            Assert.Equal(new[] { Path.Combine("C", "Docs") }, explorer.GetCheckedPaths());
            // The cloud path for the same selection always uses forward slashes.
            Assert.Equal(new[] { "C/Docs" }, explorer.GetCloudFilePath());
        }
    }
}
