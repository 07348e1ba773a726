using System.Collections.Generic;
using BIUCore.Models;

namespace BackItUp.Infrastructure.Events
{
    /// <summary>
    /// Payload of UpdateRestoreSourceEvent: the chosen restore data and the known restore points.
    /// </summary>
    public class RestoreSourceChangedArg
    {
        /// <summary>The restore data chosen (the module's UIRestoreData).</summary>
        public object SelectedRestoreData { get; set; }

        /// <summary>The restore points to show.</summary>
        public IList<RestorePoint> RestorePointList { get; set; }
    }
}
