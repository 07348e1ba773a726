// Stand-in for Prism 4 (Microsoft.Practices.Prism), which no registry here serves.
namespace Microsoft.Practices.Prism.Events
{
    /// <summary>
    /// Hands out one shared instance of each event type.
    /// </summary>
    public interface IEventAggregator
    {
        TEvent GetEvent<TEvent>() where TEvent : EventBase, new();
    }
}
