// Stand-in for Prism 4 (Microsoft.Practices.Prism), which no registry here serves.
namespace Microsoft.Practices.Prism.Modularity
{
    /// <summary>
    /// When the host initializes a module.
    /// </summary>
    public enum InitializationMode
    {
        WhenAvailable
    }
}
