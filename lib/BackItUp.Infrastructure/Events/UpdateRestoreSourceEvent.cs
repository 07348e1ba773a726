using Microsoft.Practices.Prism.Events;

namespace BackItUp.Infrastructure.Events
{
    /// <summary>
    /// Published when the restore source to show changes.
    /// </summary>
    public class UpdateRestoreSourceEvent : CompositePresentationEvent<RestoreSourceChangedArg>
    {
    }
}
