namespace BackItUp.Infrastructure
{
    /// <summary>
    /// Screens reported to guide tracking (IEllemexGuideTracking.ContextScreen).
    /// The restore sources step reports 1.
    /// </summary>
    public enum Screen
    {
        /// <summary>The restore options (overview) step.</summary>
        RestoreOverview = 2
    }
}
