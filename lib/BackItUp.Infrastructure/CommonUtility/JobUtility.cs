using System;
using BIUCore.Models;

namespace BackItUp.Infrastructure.CommonUtility
{
    /// <summary>
    /// Guide-tracking operation codes of the jobs.
    /// Levels: one = the job type (1 Backup, 2 DriveArchive, 3 Restore), two = 4 (running a job),
    /// three = 0, four = 1 (run) or 2 (cancel).
    /// </summary>
    public static class JobUtility
    {
        private const int RunJobOperation = 4;
        private const int Run = 1;
        private const int Cancel = 2;

        /// <summary>
        /// The four operation levels reported when a job of this type runs.
        /// </summary>
        public static Tuple<int, int, int, int> JobTypeToNeroGuideRunOperation(JobType type)
        {
            return Tuple.Create(JobTypeCode(type), RunJobOperation, 0, Run);
        }

        /// <summary>
        /// The four operation levels reported when a job of this type is cancelled.
        /// </summary>
        public static Tuple<int, int, int, int> JobTypeToNeroGuideCancelOperation(JobType type)
        {
            return Tuple.Create(JobTypeCode(type), RunJobOperation, 0, Cancel);
        }

        private static int JobTypeCode(JobType type)
        {
            switch (type)
            {
                case JobType.Backup:
                    return 1;
                case JobType.DriveArchive:
                    return 2;
                case JobType.Restore:
                    return 3;
                default:
                    return 0;
            }
        }
    }
}
