using System.Linq;
using BIUCore.Models;
using LocalFileRestore;
using Utilities;
using Xunit;

namespace BackItUp.Modules.Restore.Tests
{
    /// <summary>
    /// The drives of a drive backup that DriverSelectionViewModel offers. (The view model itself
    /// does not load under Mono: its finalizer makes Mono read ViewModelBase's WPF-typed
    /// Loaded/Unloaded signatures.)
    /// </summary>
    public class DriveSelectionTests
    {
        [Fact]
        public void ADriveBackupListsItsDrivesAndOnlyDriveLettersAreValid()
        {
            string folder = TestJobs.NewFolder("drives");
            BaseNbiFileParser parser = DataFileParser.CreateParser(TestJobs.Write(folder, "System", "Version30", "<DriveBackupJob><JobName>System</JobName><DriveList>"
                + "<DriveItem><Letter>1</Letter></DriveItem><DriveItem><Letter>D:</Letter></DriveItem><DriveItem><Letter>E:\\</Letter></DriveItem>"
                + "</DriveList></DriveBackupJob>"));

            DriveBackupJob job = (DriveBackupJob)parser.LoadJob();

            Assert.Equal(DataVersion.DriveBackup, parser.DataVer);
            Assert.Equal(new[] { "D:", "E:\\" }, job.DriveList.Select(d => d.Letter).Where(RegexUtil.IsValidDriveLetter));
            Assert.False(RegexUtil.IsValidDriveLetter("CD"));
        }
    }
}
