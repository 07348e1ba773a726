// Stand-in for Prism 4 (Microsoft.Practices.Prism), which no registry here serves.
using System.Windows;
using System.Windows.Controls;
using CommonServiceLocator;

namespace Microsoft.Practices.Prism.Regions
{
    /// <summary>
    /// The RegionName attached property behind RegionManager.SetRegionName. On a ContentControl it
    /// creates the region of that name in the program's IRegionManager (replacing an older one) and
    /// makes the control's Content follow the region's ActiveView.
    /// </summary>
    internal static class RegionNameAttachment
    {
        public static readonly DependencyProperty RegionNameProperty = DependencyProperty.RegisterAttached(
            "RegionName", typeof(string), typeof(RegionManager), new PropertyMetadata(null, OnRegionNameChanged));

        public static void SetRegionName(DependencyObject regionTarget, string regionName)
        {
            regionTarget.SetValue(RegionNameProperty, regionName);
        }

        public static string GetRegionName(DependencyObject regionTarget)
        {
            return (string)regionTarget.GetValue(RegionNameProperty);
        }

        private static void OnRegionNameChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ContentControl control = d as ContentControl;
            string regionName = e.NewValue as string;
            if (control == null || string.IsNullOrEmpty(regionName) || !ServiceLocator.IsLocationProviderSet)
            {
                return;
            }
            IRegionManager regionManager = ServiceLocator.Current.GetInstance<IRegionManager>();
            if (regionManager.Regions.ContainsRegionWithName(regionName))
            {
                // The older region lets go of its views, so that its control no longer holds them
                // and they can be shown in this one.
                IRegion oldRegion = regionManager.Regions[regionName];
                foreach (object view in oldRegion.Views)
                {
                    oldRegion.Remove(view);
                }
            }
            Region region = new Region(regionName);
            region.ActiveViewChanged += delegate
            {
                control.Content = region.ActiveView;
            };
            regionManager.Regions.Add(region);
        }
    }
}
