// Stand-in for Prism 4 (Microsoft.Practices.Prism), which no registry here serves.
using System;
using System.Collections.Generic;
using System.Threading;

namespace Microsoft.Practices.Prism.Events
{
    /// <summary>
    /// Keeps one instance of each event type. The SynchronizationContext current when it is
    /// constructed (the UI thread's, in the program) is the one UIThread subscribers are called on.
    /// </summary>
    public class EventAggregator : IEventAggregator
    {
        private readonly Dictionary<Type, EventBase> events = new Dictionary<Type, EventBase>();
        private readonly SynchronizationContext synchronizationContext;

        public EventAggregator()
        {
            this.synchronizationContext = SynchronizationContext.Current;
        }

        public TEvent GetEvent<TEvent>() where TEvent : EventBase, new()
        {
            lock (this.events)
            {
                EventBase existing;
                if (this.events.TryGetValue(typeof(TEvent), out existing))
                {
                    return (TEvent)existing;
                }
                TEvent created = new TEvent();
                created.SynchronizationContext = this.synchronizationContext;
                this.events.Add(typeof(TEvent), created);
                return created;
            }
        }
    }
}
