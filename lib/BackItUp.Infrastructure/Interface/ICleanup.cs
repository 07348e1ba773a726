namespace BackItUp.Infrastructure.Interface
{
    /// <summary>
    /// A view or view model that releases its subscriptions when it leaves its region.
    /// </summary>
    public interface ICleanup
    {
        /// <summary>Releases what the object holds.</summary>
        void Cleanup();
    }
}
