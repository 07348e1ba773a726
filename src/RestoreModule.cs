using System.ComponentModel.Composition;
using Microsoft.Practices.Prism.MefExtensions.Modularity;
using Microsoft.Practices.Prism.Modularity;
using Microsoft.Practices.Prism.Regions;
using BackItUp.Infrastructure.Constants;
using Microsoft.Practices.ServiceLocation;

namespace BackItUp.Modules.Restore
{
    /// <summary>
    /// Loads as soon as it is available, but only after the module named HomeModule has loaded.
    /// </summary>
    [ModuleExport(typeof(RestoreModule), InitializationMode = InitializationMode.WhenAvailable, DependsOnModuleNames = new string[] { "HomeModule" })]
    public class RestoreModule : IModule
    {
        [Import]
        public IRegionManager regionManager;

        #region IModule Members
        // Does no work at startup. The view is built through MEF export, not through region
        // registration here.
        public void Initialize()
        {
        }
        #endregion
    }
}
