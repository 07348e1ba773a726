// Stand-in for Prism 4 (Microsoft.Practices.Prism), which no registry here serves.
using System;
using System.Collections.Generic;
using System.Threading;

namespace Microsoft.Practices.Prism.Events
{
    /// <summary>
    /// An event with a payload. Subscribers are held by strong references until they unsubscribe.
    /// </summary>
    public class CompositePresentationEvent<TPayload> : EventBase
    {
        private readonly List<Subscription> subscriptions = new List<Subscription>();

        /// <summary>
        /// Calls every subscriber, each on the thread its ThreadOption names.
        /// </summary>
        public void Publish(TPayload payload)
        {
            Subscription[] current;
            lock (this.subscriptions)
            {
                current = this.subscriptions.ToArray();
            }
            foreach (Subscription subscription in current)
            {
                this.Deliver(subscription, payload);
            }
        }

        public void Subscribe(Action<TPayload> action)
        {
            this.Subscribe(action, ThreadOption.PublisherThread);
        }

        /// <summary>
        /// Subscribe returns nothing in this stub and takes no filter, unlike Prism, which returns
        /// a SubscriptionToken and offers overloads with a filter predicate.
        /// </summary>
        public void Subscribe(Action<TPayload> action, ThreadOption threadOption)
        {
            if (action == null)
            {
                throw new ArgumentNullException("action");
            }
            lock (this.subscriptions)
            {
                this.subscriptions.Add(new Subscription(action, threadOption));
            }
        }

        /// <summary>
        /// Removes every subscription of that delegate (same target and method).
        /// </summary>
        public void Unsubscribe(Action<TPayload> action)
        {
            lock (this.subscriptions)
            {
                this.subscriptions.RemoveAll(s => s.Action == action);
            }
        }

        private void Deliver(Subscription subscription, TPayload payload)
        {
            Action<TPayload> action = subscription.Action;
            switch (subscription.ThreadOption)
            {
                case ThreadOption.UIThread:
                    SynchronizationContext context = this.SynchronizationContext;
                    if (context != null)
                    {
                        context.Post(state => action(payload), null);
                    }
                    else
                    {
                        action(payload);
                    }
                    break;
                // A BackgroundThread subscriber runs here at once on the publisher's thread in
                // this stub, unlike Prism, which hands it to a background thread.
                default:
                    action(payload);
                    break;
            }
        }

        private class Subscription
        {
            public Subscription(Action<TPayload> action, ThreadOption threadOption)
            {
                this.Action = action;
                this.ThreadOption = threadOption;
            }

            public Action<TPayload> Action { get; private set; }

            public ThreadOption ThreadOption { get; private set; }
        }
    }
}
