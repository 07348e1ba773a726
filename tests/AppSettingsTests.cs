/*
 * Checks that a boolean setting written through one AppSettings instance is read back by a new
 * instance on the same file, so the value must go through the file and not memory.
 */
using System.IO;
using BackItUp.Infrastructure.Common;
using Xunit;

namespace BackItUp.Modules.Restore.Tests
{
    /// <summary>
    /// The settings file keeps the "ask me" confirmation choice.
    /// </summary>
    public class AppSettingsTests
    {
        [Fact]
        public void AWrittenSettingIsReadBackFromTheFile()
        {
            string file = Path.Combine(TestJobs.NewFolder("settings"), "Settings.xml");

            // Before anything is written, the default passed in (true) comes back.
            Assert.True(new AppSettings(file).GetBoolean(CommonSetting.RESTORE_CONFIRM, true));
            new AppSettings(file).SetSetting(CommonSetting.RESTORE_CONFIRM, false);

            Assert.False(new AppSettings(file).GetBoolean(CommonSetting.RESTORE_CONFIRM, true));
        }
    }
}
