/*
 * Each test navigates the special-case view model through a Prism region, passing a SpecialCase
 * and optional restore data as navigation parameters. It then checks the message, view type or
 * storage text that the view model set. One view model instance is shared by all three navigations
 * in the test.
 */
using System;
using BackItUp.Modules.Restore.Models;
using BIUCore.Models;
using LocalFileRestore;
using Microsoft.Practices.Prism.Regions;
using Utilities.Common;
using Xunit;

namespace BackItUp.Modules.Restore.Tests
{
    /// <summary>
    /// The message of each special case in which a restore cannot go on.
    /// </summary>
    public class SpecialCaseTests
    {
        readonly SpecialCaseExecutionViewModel viewModel = new SpecialCaseExecutionViewModel();

        /// <summary>
        /// A new region is built on each call, so the shared view model is added once per region. A
        /// null data argument is still passed as the restore-data parameter.
        /// </summary>
        void Show(SpecialCase.SpecialCaseType type, UIRestoreData data = null)
        {
            Region region = new Region(RestoreRegionNames.RestoreDetailsRegion);
            region.Add(viewModel, "SpecialCaseExecutionView");
            NavigationParameters parameters = new NavigationParameters();
            parameters.Add(StringConstant.PARAM_KEY_RESTORE_SPECIALCASEUTILITY, new SpecialCase() { Type = type });
            parameters.Add(StringConstant.PARAM_KEY_RESTORE_UIRESTOREDATAENTITY, data);
            // The relative URI matches the name the view model was added under, so the region
            // finds it and hands it the parameters.
            region.RequestNavigate(new Uri("SpecialCaseExecutionView", UriKind.Relative), parameters);
        }

        [Fact]
        public void EachCaseShowsItsMessage()
        {
            Show(SpecialCase.SpecialCaseType.NoAnyLocalBackupJob);
            // The expected text is the resource with its [APPLICATION_NAME] placeholder filled in,
            // and the next assert checks that no placeholder is left.
            Assert.Equal(ResourceProvider.LoadString("IDS_RESTOREINSTRUCTION_NOLOCALJOBS").Replace("[APPLICATION_NAME]", "Ellemex BackItUp"), viewModel.ErrorMessage);
            Assert.DoesNotContain("[APPLICATION_NAME]", viewModel.ErrorMessage);

            string folder = TestJobs.NewFolder("special");
            // The online job is written as a job file and parsed into a BackupJob, so the
            // block-online case has a storage to name.
            BackupJob online = (BackupJob)DataFileParser.CreateParser(TestJobs.Write(folder, "Cloud", "Unknown", TestJobs.Online("Amazon", "me@example.com"))).LoadJob();
            Show(SpecialCase.SpecialCaseType.BlockOnlineBackupJob, new UIRestoreData(online, null));
            Assert.Equal(SpecialCaseViewType.BlockOnline, viewModel.ViewType);
            Assert.Equal(ResourceProvider.LoadString("IDS_ONLINE_OPENNCC").Replace("[STORAGE_NAME]", ResourceProvider.LoadString("IDS_ONLINEJOB_RESTORE_ROOT_NAME_AMAZON")), viewModel.OpenNCCInfo);

            // No restore data is passed here, and the expected view type is Normal.
            Show(SpecialCase.SpecialCaseType.BackupDataInvalid);
            Assert.Equal(SpecialCaseViewType.Normal, viewModel.ViewType);
            Assert.Equal(ResourceProvider.LoadString("IDS_NO_BACKUPS_AVAILABLE"), viewModel.ErrorMessage);
        }
    }
}
