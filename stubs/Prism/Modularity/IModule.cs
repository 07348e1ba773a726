// Stand-in for Prism 4 (Microsoft.Practices.Prism), which no registry here serves.
namespace Microsoft.Practices.Prism.Modularity
{
    /// <summary>
    /// A module that the host initializes once it is loaded.
    /// </summary>
    public interface IModule
    {
        void Initialize();
    }
}
