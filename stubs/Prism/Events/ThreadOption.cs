// Stand-in for Prism 4 (Microsoft.Practices.Prism), which no registry here serves.
namespace Microsoft.Practices.Prism.Events
{
    /// <summary>
    /// The thread on which a subscriber is called.
    /// </summary>
    public enum ThreadOption
    {
        /// <summary>At once, on the thread that publishes.</summary>
        PublisherThread,

        /// <summary>Through the SynchronizationContext captured by the EventAggregator, or at once when there was none.</summary>
        UIThread
    }
}
