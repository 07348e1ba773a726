namespace BIUCore.Models
{
    /// <summary>
    /// The kind of a job.
    /// </summary>
    public enum JobType
    {
        Backup,
        DriveArchive,
        Restore
    }

    /// <summary>
    /// Where a backup job writes its data.
    /// </summary>
    public enum JobTarget
    {
        Local,
        Online,
        Network,
        Ftp,
        Mobile,
        Disk,
        ImageFile,
        UserDataDirectory
    }

    /// <summary>
    /// The cloud storage of an online job.
    /// </summary>
    public enum OnlineTarget
    {
        None,
        Google,
        Amazon,
        Microsoft,
        AmazonDrive = Amazon
    }

    /// <summary>
    /// What a restore does with a file that already exists at the target.
    /// </summary>
    public enum ConflictOption
    {
        AlwaysReplaceExistingFiles,
        RenameToKeepBothFiles,
        DontReplaceExistingFiles,
        AskMeWhatToDo,
        ReplaceAlways = AlwaysReplaceExistingFiles,
        Overwrite = AlwaysReplaceExistingFiles,
        Rename = RenameToKeepBothFiles,
        DonnotReplace = DontReplaceExistingFiles,
        AskMe = AskMeWhatToDo
    }

    /// <summary>
    /// How a backup stores its files; Direct and MirrorImage keep plain files.
    /// </summary>
    public enum CompressLevel
    {
        Normal,
        Direct,
        MirrorImage
    }

    /// <summary>
    /// Version numbers of old job formats.
    /// </summary>
    public enum JobVersionNumber
    {
        Unknown = 0,
        Version1_5 = 15
    }
}
