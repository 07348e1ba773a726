namespace BackItUp.Infrastructure.Common
{
    /// <summary>
    /// Keys of the program's settings (AppSettings).
    /// </summary>
    public static class CommonSetting
    {
        /// <summary>Ask for confirmation before a restore replaces files.</summary>
        public const string RESTORE_CONFIRM = "RestoreConfirm";
    }
}
