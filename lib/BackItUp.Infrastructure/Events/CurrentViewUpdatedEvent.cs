using Microsoft.Practices.Prism.Events;

namespace BackItUp.Infrastructure.Events
{
    /// <summary>
    /// Published by a view model when its view comes on screen; the payload is the view model.
    /// </summary>
    public class CurrentViewUpdatedEvent : CompositePresentationEvent<object>
    {
    }
}
