using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;

namespace FileExplorer.Model
{
    /// <summary>
    /// An item of the tree with a three-state check: checking a folder checks all its children,
    /// and a folder is true, false or null (partly) by its children.
    /// </summary>
    public abstract class FileBase : IFile
    {
        private bool? isChecked = false;

        protected FileBase(string name, string fullPath)
        {
            Name = name;
            FullPath = fullPath;
        }

        /// <summary>
        /// Raised for every change of any item's IsChecked (sender and Content: the item).
        /// </summary>
        public static event EventHandler<ContentEventArgs<IFile>> ItemCheckedChanged;

        public event PropertyChangedEventHandler PropertyChanged;

        public string Name { get; private set; }

        public string FullPath { get; private set; }

        /// <summary>
        /// The folder holding this item; null for the root.
        /// </summary>
        internal FolderItem Parent { get; set; }

        public bool? IsChecked
        {
            get { return isChecked; }
            set { SetIsChecked(value, true, true); }
        }

        /// <summary>
        /// Sets the state, passes a definite state down to the children and lets the parent
        /// follow; the notifications of this item come after the tree is updated.
        /// </summary>
        internal void SetIsChecked(bool? value, bool updateChildren, bool updateParent)
        {
            if (isChecked == value)
            {
                return;
            }
            isChecked = value;

            FolderItem folder = this as FolderItem;
            if (updateChildren && value.HasValue && folder != null)
            {
                foreach (FileBase child in folder.Items)
                {
                    child.SetIsChecked(value, true, false);
                }
            }

            if (updateParent && Parent != null)
            {
                Parent.UpdateCheckStateFromChildren();
            }

            OnPropertyChanged("IsChecked");
            var handler = ItemCheckedChanged;
            if (handler != null)
            {
                handler(this, new ContentEventArgs<IFile>(this));
            }
        }

        protected void OnPropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }

    /// <summary>
    /// A folder of the tree.
    /// </summary>
    public class FolderItem : FileBase
    {
        public FolderItem(string name, string fullPath)
            : base(name, fullPath)
        {
            Items = new ObservableCollection<FileBase>();
        }

        public ObservableCollection<FileBase> Items { get; private set; }

        internal void UpdateCheckStateFromChildren()
        {
            if (Items.Count == 0)
            {
                return;
            }

            bool? state;
            if (Items.All(i => i.IsChecked == true))
            {
                state = true;
            }
            else if (Items.All(i => i.IsChecked == false))
            {
                state = false;
            }
            else
            {
                state = null;
            }
            SetIsChecked(state, false, true);
        }
    }

    /// <summary>
    /// A file.
    /// </summary>
    public class FileItem : FileBase
    {
        public FileItem(string name, string fullPath)
            : base(name, fullPath)
        {
        }
    }
}
