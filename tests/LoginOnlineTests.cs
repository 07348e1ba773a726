/*
 * Builds the sign-in prompt of a locked online job by navigating a Prism region to
 * LoginOnlineViewModel with the job's restore data. It compares the prompt with the password
 * resource string, formatted with the account email, or with the service display name for one of
 * the targets.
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
    /// The sign-in prompt of a locked online job.
    /// </summary>
    public class LoginOnlineTests
    {
        /// <summary>
        /// Each target gets its own folder, so the two calls do not share files.
        /// </summary>
        static string Prompt(string target)
        {
            string folder = TestJobs.NewFolder("online-" + target);
            BackupJob job = (BackupJob)DataFileParser.CreateParser(TestJobs.Write(folder, "Cloud", "Unknown", TestJobs.Online(target, "me@example.com"))).LoadJob();
            LoginOnlineViewModel viewModel = new LoginOnlineViewModel();
            Region region = new Region(RestoreRegionNames.RestoreDetailsRegion);
            region.Add(viewModel, "LoginOnlineView");
            NavigationParameters parameters = new NavigationParameters();
            // The data has no parser, as online jobs are built here.
            parameters.Add(StringConstant.PARAM_KEY_RESTORE_UIRESTOREDATAENTITY, new UIRestoreData(job, null));
            region.RequestNavigate(new Uri("LoginOnlineView", UriKind.Relative), parameters);
            // Info is read once navigation returns, so the test expects the view model to fill it
            // while it handles the navigation parameters.
            return viewModel.Info;
        }

        [Fact]
        public void ThePromptNamesTheAccountOrAmazonsService()
        {
            string prompt = ResourceProvider.LoadString("IDS_INPUT_CLOUD_PASSWORD_PLEASE");

            Assert.Equal(string.Format(prompt, "me@example.com"), Prompt("Google"));
            Assert.Equal(string.Format(prompt, ResourceProvider.LoadString("IDS_ONLINE_AMAZONDRIVE")), Prompt("AmazonDrive"));
        }
    }
}
