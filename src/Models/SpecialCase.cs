using System;
using BIUCore.Models;

namespace BackItUp.Modules.Restore.Models
{
    /// <summary>
    /// Tells SpecialCaseExecutionViewModel which message and layout to show when a restore cannot
    /// proceed normally.
    /// </summary>
    public class SpecialCase
    {
        #region Constructor
        /// <summary>
        /// Default constuctor
        /// </summary>
        public SpecialCase()
        {
            // A new instance means the no-backups case until Type is set.
            this.Type = SpecialCaseType.BackupDataInvalid;
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// The type of current special case.
        /// </summary>
        public SpecialCaseType Type { get; set; }
        #endregion

        #region SpecialCaseType Enum
        public enum SpecialCaseType
        {
            /// <summary>
            /// No data case.
            /// </summary>
            BackupDataInvalid,
            /// <summary>
            /// No local backup job found.
            /// </summary>
            NoAnyLocalBackupJob,
            /// <summary>
            /// Block online job.
            /// </summary>
            BlockOnlineBackupJob
        }
        #endregion
    }
}
