// Stand-in for Prism 4 (Microsoft.Practices.Prism), which no registry here serves.
namespace Microsoft.Practices.Prism.Regions
{
    /// <summary>
    /// The navigation history of one region.
    /// </summary>
    public interface IRegionNavigationJournal
    {
        bool CanGoBack { get; }

        void GoBack();
    }
}
