using System.Collections.Generic;
using System.ComponentModel.Composition;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Prism.MefExtensions.Modularity;
using Microsoft.Practices.Prism.Modularity;
using Microsoft.Practices.Prism.Regions;
using BackItUp.Infrastructure.Events;
using BackItUp.Modules.Restore.Controls.ODDRestore;
using BackItUp.Modules.Restore.Models;
using BIUCore.Models;
using LocalFileRestore;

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

        private readonly IEventAggregator eventAggregator;

        /// <summary>
        /// Subscribes to the job files dropped on the restore sources view.
        /// </summary>
        [ImportingConstructor]
        public RestoreModule(IEventAggregator eventAggregator)
        {
            this.eventAggregator = eventAggregator;
            eventAggregator.GetEvent<ImportNBFilesEvent>().Subscribe(OnImportNBFiles);
        }

        #region IModule Members
        // The views are built through MEF export, not through region registration here. The
        // restore engine's conflict and folder prompts are answered from here on.
        public void Initialize()
        {
            ODDRestoreController.Instance.Init();
        }
        #endregion

        /// <summary>
        /// Each dropped job file becomes restore data with its one restore point; files that are no
        /// job file are left out.
        /// </summary>
        private void OnImportNBFiles(IList<string> files)
        {
            foreach (string file in files)
            {
                BaseNbiFileParser parser = DataFileParser.CreateParser(file);
                if (parser == null)
                {
                    continue;
                }

                UIRestoreData restoreData = new UIRestoreData(parser);
                restoreData.RestorePoints.Add(new UIRestorepointData(restoreData.Data, parser));
                BackupJob job = restoreData.Data as BackupJob;
                eventAggregator.GetEvent<UpdateRestoreSourceEvent>().Publish(new RestoreSourceChangedArg()
                {
                    SelectedRestoreData = restoreData,
                    RestorePointList = new List<RestorePoint>() { new RestorePoint() { BackupJob = job, RestorePointList = new List<BackupJob>() { job } } }
                });
            }
        }
    }
}
