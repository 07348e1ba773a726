using System.Collections.Generic;
using Microsoft.Practices.Prism.Events;

namespace BackItUp.Infrastructure.Events
{
    /// <summary>
    /// Published with the paths of job files (.nbi) to import, e.g. dropped on the window.
    /// </summary>
    public class ImportNBFilesEvent : CompositePresentationEvent<IList<string>>
    {
    }
}
