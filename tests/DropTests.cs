/*
 * Drives the restore module only through its event aggregator. Publishing ImportNBFilesEvent with
 * dropped paths should raise exactly one UpdateRestoreSourceEvent, which carries the restore data
 * of the one job file among those paths.
 */
using System;
using System.Collections.Generic;
using System.IO;
using BackItUp.Infrastructure.Events;
using BackItUp.Modules.Restore.Models;
using Microsoft.Practices.Prism.Events;
using Xunit;

namespace BackItUp.Modules.Restore.Tests
{
    /// <summary>
    /// Backup files dropped on the restore sources view reach it as restore data.
    /// </summary>
    public class DropTests
    {
        [Fact]
        public void ADroppedJobFileBecomesARestoreSource()
        {
            string folder = TestJobs.NewFolder("drop");
            string jobFile = TestJobs.Write(folder, "Docs", "CurrentFormat", TestJobs.Backup("Docs", new DateTime(2026, 1, 1)));
            string dataFile = Path.Combine(folder, "Docs.nba");
            // This data file holds no job, and the single-source assertion below expects it to add
            // no source.
            File.WriteAllText(dataFile, "no job");
            EventAggregator events = new EventAggregator();
            // The module is never stored, so the test depends on its constructor subscribing to
            // the aggregator.
            new RestoreModule(events);
            List<RestoreSourceChangedArg> sources = new List<RestoreSourceChangedArg>();
            // The subscription has to come before the publish, or the raised source would not be
            // recorded.
            events.GetEvent<UpdateRestoreSourceEvent>().Subscribe(arg => sources.Add(arg));

            events.GetEvent<ImportNBFilesEvent>().Publish(new List<string>() { dataFile, jobFile });

            RestoreSourceChangedArg source = Assert.Single(sources);
            UIRestoreData data = Assert.IsType<UIRestoreData>(source.SelectedRestoreData);
            Assert.Equal(jobFile, data.Data.JobFilePath);
            Assert.Equal("Docs", Assert.Single(data.RestorePoints).JobName);
            // The point list holds the very job object of the data.
            Assert.Same(data.Data, Assert.Single(source.RestorePointList).BackupJob);
        }
    }
}
