/*
 * The tests write a job file whose options require a password and hold the MD5 of "secret". They
 * load it through the parser into restore data, then check the password against that option.
 */
using System;
using BackItUp.Modules.Restore.Models;
using LocalFileRestore;
using Utilities.Common;
using Xunit;

namespace BackItUp.Modules.Restore.Tests
{
    /// <summary>
    /// Unlocking a protected job. (InputPasswordViewModel itself does not load under Mono: its
    /// finalizer makes Mono read ViewModelBase's WPF-typed Loaded/Unloaded signatures.)
    /// </summary>
    public class UnlockTests
    {
        static UIRestoreData Locked()
        {
            string folder = TestJobs.NewFolder("unlock");
            string file = TestJobs.Write(folder, "Docs", "CurrentFormat", TestJobs.Backup("Docs", new DateTime(2026, 1, 1),
                "<Option><IsNeedPassword>true</IsNeedPassword><PasswordHash>" + MD5.FromString("secret") + "</PasswordHash></Option>"));
            return new UIRestoreData(DataFileParser.CreateParser(file));
        }

        [Fact]
        public void OnlyTheRightPasswordUnlocksAndIsKeptInTheOption()
        {
            UIRestoreData data = Locked();

            // The case differs, so the hash differs, the check fails and no password is stored in
            // the option.
            Assert.False(data.Data.IsCorrectPassword("Secret", data.Option, data.Version));
            Assert.True(string.IsNullOrEmpty(data.Option.Password));

            // The right password passes, and it is then kept in the option's Password.
            Assert.True(data.Data.IsCorrectPassword("secret", data.Option, data.Version));
            Assert.Equal("secret", data.Option.Password);
        }
    }
}
