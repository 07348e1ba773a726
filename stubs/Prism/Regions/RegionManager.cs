// Stand-in for Prism 4 (Microsoft.Practices.Prism), which no registry here serves.
using System;
using System.Windows;

namespace Microsoft.Practices.Prism.Regions
{
    /// <summary>
    /// Holds the regions of the program. Also carries the XAML attached property RegionName, whose
    /// DependencyProperty lives in RegionNameAttachment so that this class holds no WPF-typed field.
    /// </summary>
    public class RegionManager : IRegionManager
    {
        private readonly RegionCollection regions;

        public RegionManager()
        {
            this.regions = new RegionCollection(this);
        }

        public IRegionCollection Regions
        {
            get { return this.regions; }
        }

        public static void SetRegionName(DependencyObject regionTarget, string regionName)
        {
            RegionNameAttachment.SetRegionName(regionTarget, regionName);
        }

        public static string GetRegionName(DependencyObject regionTarget)
        {
            return RegionNameAttachment.GetRegionName(regionTarget);
        }

        public void RequestNavigate(string regionName, Uri source)
        {
            this.RequestNavigate(regionName, source, null);
        }

        /// <summary>
        /// Navigates the region of that name; throws KeyNotFoundException when there is none.
        /// </summary>
        public void RequestNavigate(string regionName, Uri source, NavigationParameters parameters)
        {
            this.Regions[regionName].RequestNavigate(source, parameters);
        }
    }
}
