// Stand-in for Prism 4 (Microsoft.Practices.Prism), which no registry here serves.
namespace Microsoft.Practices.Prism.Regions
{
    /// <summary>
    /// Implemented by a view, or by its DataContext, to take part in navigation.
    /// </summary>
    public interface INavigationAware
    {
        bool IsNavigationTarget(NavigationContext navigationContext);

        void OnNavigatedTo(NavigationContext navigationContext);

        void OnNavigatedFrom(NavigationContext navigationContext);
    }
}
