using Microsoft.Practices.Prism.Events;

namespace BackItUp.Infrastructure.Events
{
    /// <summary>
    /// Published when an account or password check ends; the payload is a boxed bool (true: verified).
    /// </summary>
    public class VerifyAccountEvent : CompositePresentationEvent<object>
    {
    }
}
