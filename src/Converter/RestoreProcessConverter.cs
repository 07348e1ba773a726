/*
 * Turns a multi-binding's total count, processed count and restore job into a progress percentage,
 * and only converts one way. Any failure is logged and the result is 0.0, so the progress display
 * never receives an exception.
 */
using System;
using System.Windows.Data;

using BIUCore.Models;

using BackItUp.NLogger;

namespace BackItUp.Modules.Restore.Converter
{
    public class RestoreProcessConverter : IMultiValueConverter
    {
        #region IMultiValueConverter Members

        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            double percentage = 0.0;
            // Unboxing values[0] and values[1] as int throws when a binding supplies any other
            // type. The catch below then logs the error and 0.0 is returned.
            try
            {
                double totalCount = (int)values[0];
                double processedCount = (int)values[1];

                RestoreJob restoreJob = values[2] as RestoreJob;
                bool isSpecicalJobType = false;
                if (restoreJob != null)
                {
                    if ((restoreJob.JobTarget == JobTarget.Network) ||
                        (restoreJob.JobTarget == JobTarget.Ftp) ||
                        (restoreJob.JobTarget == JobTarget.Mobile))
                    {
                        // Network, FTP and mobile jobs that report exactly one item show a fixed
                        // 50.0, whatever the processed count is.
                        if (totalCount == 1)
                        {
                            percentage = 50.0;
                            isSpecicalJobType = true;
                        }
                    }
                }

                if (!isSpecicalJobType)
                {
                    if (totalCount > 0)
                    {
                        // Example: a total of 4 with 1 processed gives 100 * (1 / 4) = 25.0. A
                        // total of 0 or less leaves percentage at 0.0 and only writes a debug log
                        // entry.
                        percentage = 100.0 * (processedCount / totalCount);
                    }
                    else
                    {
                        LogHelper.UILogger.Debug("totalCount < 0");
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.UILogger.Error("Application Exception:", ex);
            }

            return percentage;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion

    }
}
