// Stand-in for Prism 4 (Microsoft.Practices.Prism), which no registry here serves.
using System;
using System.Collections.Generic;

namespace Microsoft.Practices.Prism.Regions
{
    /// <summary>
    /// A named place that holds views, one of which is active (shown).
    /// </summary>
    public interface IRegion
    {
        string Name { get; }

        IEnumerable<object> Views { get; }

        object ActiveView { get; }

        IRegionManager RegionManager { get; }

        IRegionNavigationService NavigationService { get; }

        event EventHandler ActiveViewChanged;

        /// <summary>
        /// Adds a view under a name and returns the region manager that holds this region.
        /// </summary>
        IRegionManager Add(object view, string viewName);

        void Remove(object view);

        /// <summary>
        /// The view added under that name, or null.
        /// </summary>
        object GetView(string viewName);

        void RequestNavigate(Uri source);

        void RequestNavigate(Uri source, NavigationParameters parameters);
    }
}
