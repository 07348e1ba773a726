// Stand-in for Prism 4 (Microsoft.Practices.Prism), which no registry here serves.
using System.Collections.Generic;

namespace Microsoft.Practices.Prism.Regions
{
    /// <summary>
    /// The regions of a region manager, by name.
    /// </summary>
    public interface IRegionCollection : IEnumerable<IRegion>
    {
        /// <summary>
        /// The region of that name; throws KeyNotFoundException when there is none.
        /// </summary>
        IRegion this[string regionName] { get; }

        bool ContainsRegionWithName(string regionName);

        /// <summary>
        /// Adds the region, replacing an older region of the same name.
        /// </summary>
        void Add(IRegion region);
    }
}
