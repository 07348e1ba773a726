// Stand-in for Prism 4 (Microsoft.Practices.Prism), which no registry here serves.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Microsoft.Practices.Prism.Regions
{
    /// <summary>
    /// The regions of one region manager, by name.
    /// </summary>
    internal class RegionCollection : IRegionCollection
    {
        private readonly IRegionManager regionManager;
        private readonly Dictionary<string, IRegion> regions = new Dictionary<string, IRegion>();

        public RegionCollection(IRegionManager regionManager)
        {
            this.regionManager = regionManager;
        }

        public IRegion this[string regionName]
        {
            get
            {
                IRegion region;
                if (regionName == null || !this.regions.TryGetValue(regionName, out region))
                {
                    throw new KeyNotFoundException("There is no region named '" + regionName + "'.");
                }
                return region;
            }
        }

        public bool ContainsRegionWithName(string regionName)
        {
            return regionName != null && this.regions.ContainsKey(regionName);
        }

        public void Add(IRegion region)
        {
            if (region == null)
            {
                throw new ArgumentNullException("region");
            }
            Region ownRegion = region as Region;
            if (ownRegion != null)
            {
                ownRegion.RegionManager = this.regionManager;
            }
            // A region whose name is already present replaces the older one in this stub, whereas
            // Prism's RegionCollection.Add throws ArgumentException for a name that is already
            // registered.
            this.regions[region.Name] = region;
        }

        public IEnumerator<IRegion> GetEnumerator()
        {
            return this.regions.Values.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
    }
}
