// Stand-in for Prism 4 (Microsoft.Practices.Prism), which no registry here serves.
using System.Threading;

namespace Microsoft.Practices.Prism.Events
{
    /// <summary>
    /// Base of the events that an IEventAggregator hands out.
    /// </summary>
    public abstract class EventBase
    {
        /// <summary>
        /// Where UIThread subscribers are called; null (call at once) unless the event came from an EventAggregator that captured one.
        /// </summary>
        internal SynchronizationContext SynchronizationContext { get; set; }
    }
}
