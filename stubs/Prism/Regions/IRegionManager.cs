// Stand-in for Prism 4 (Microsoft.Practices.Prism), which no registry here serves.
using System;

namespace Microsoft.Practices.Prism.Regions
{
    /// <summary>
    /// Holds the named regions of the program and navigates them.
    /// </summary>
    public interface IRegionManager
    {
        IRegionCollection Regions { get; }

        void RequestNavigate(string regionName, Uri source);

        void RequestNavigate(string regionName, Uri source, NavigationParameters parameters);
    }
}
