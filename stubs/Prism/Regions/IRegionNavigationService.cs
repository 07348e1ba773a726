// Stand-in for Prism 4 (Microsoft.Practices.Prism), which no registry here serves.
namespace Microsoft.Practices.Prism.Regions
{
    /// <summary>
    /// Navigates one region and keeps its journal.
    /// </summary>
    public interface IRegionNavigationService
    {
        IRegionNavigationJournal Journal { get; }
    }
}
