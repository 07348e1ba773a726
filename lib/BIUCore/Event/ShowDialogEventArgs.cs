using System;

namespace BIUCore.Event
{
    public delegate void ShowDialogEventHandler(object sender, ShowDialogEventArgs e);

    /// <summary>
    /// A question of the restore engine to the user; the handler answers in ActionUtility and
    /// ResultCode.
    /// </summary>
    public class ShowDialogEventArgs : EventArgs
    {
        public ActionType ActionType { get; set; }

        public ActionEvent ActionEvent { get; set; }

        public ODDRestoreActionUtility ActionUtility { get; set; }

        public ShowDialogResult ResultCode { get; set; }
    }

    public enum ActionType
    {
        Notify,
        Ask
    }

    public enum ActionEvent
    {
        /// <summary>A restored file already exists (ActionUtility.Conflict).</summary>
        OverWrite,

        /// <summary>The backup data folder is missing; the answer is ActionUtility.SelectedPath.</summary>
        ChangeFolder
    }

    public enum ShowDialogResult
    {
        DialogOk,
        Cancel
    }

    public enum RestoreSourceType
    {
        Folder,
        BIUISO
    }

    /// <summary>
    /// A restored file that already exists.
    /// </summary>
    public class FileConflict
    {
        public string ExistingFilePath { get; set; }

        public string IncomingFilePath { get; set; }
    }

    public enum FileConflictAction
    {
        Replace,
        KeepBoth,
        Skip
    }

    /// <summary>
    /// The question's details and the user's answer.
    /// </summary>
    public class ODDRestoreActionUtility
    {
        public FileConflict Conflict { get; set; }

        /// <summary>
        /// The answer to an OverWrite question.
        /// </summary>
        public FileConflictAction SelectedAction { get; set; }

        /// <summary>
        /// The answer to a ChangeFolder question: where the backup data is now.
        /// </summary>
        public string SelectedPath { get; set; }

        public RestoreSourceType SourceType { get; set; }

        /// <summary>
        /// The name of the missing folder or disc.
        /// </summary>
        public string SourceName { get; set; }

        /// <summary>
        /// The drive the missing source was on.
        /// </summary>
        public string Drive { get; set; }
    }
}
