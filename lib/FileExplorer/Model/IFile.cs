using System;
using System.ComponentModel;

namespace FileExplorer.Model
{
    /// <summary>
    /// A file or folder of a restore point's data folder.
    /// </summary>
    public interface IFile : INotifyPropertyChanged
    {
        string Name { get; }

        /// <summary>
        /// The path relative to the data folder ("" for the root).
        /// </summary>
        string FullPath { get; }

        /// <summary>
        /// true, false, or null when a folder is partly checked.
        /// </summary>
        bool? IsChecked { get; set; }
    }

    /// <summary>
    /// Event arguments carrying one value.
    /// </summary>
    public class ContentEventArgs<T> : EventArgs
    {
        public ContentEventArgs(T content)
        {
            Content = content;
        }

        public T Content { get; private set; }
    }
}
