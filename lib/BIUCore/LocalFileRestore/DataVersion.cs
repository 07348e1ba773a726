namespace LocalFileRestore
{
    /// <summary>
    /// The format of a restore point. Names that stand for one format share its value.
    /// </summary>
    public enum DataVersion
    {
        /// <summary>No job file (online jobs).</summary>
        Unknown = 0,

        Version10 = 1,
        Rework = Version10,
        GoogleDriveVersion = Version10,

        Version40 = 2,
        CurrentFormat = Version40,
        NewVersion = Version40,
        BIU_Backup = Version40,

        /// <summary>Drive backups, restored by drive.</summary>
        Version30 = 3,
        DriveBackup = Version30,
        EBP_Version3_0 = Version30,
        HDDVersion = Version30,

        EBP_Version4_0 = 4,
        OldStructFormat = EBP_Version4_0,

        BackupCatalog = 5
    }
}
