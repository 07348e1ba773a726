/*
 * Formats a number of seconds as a time span string. The converter parameter picks an optional
 * localized prefix, either a remaining-time label or an elapsed-time label. Errors are logged and
 * whatever text was built so far is returned.
 */
using System;
using System.Windows.Data;

using BackItUp.NLogger;

using Utilities.Common;


namespace BackItUp.Modules.Restore.Converter
{
    /// <summary>
    /// TimeToDisplayConverter
    /// </summary>
    public class TimeToDisplayConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string remainTime = string.Empty;
            // This unboxing happens outside the try, so a value that is not a boxed double throws
            // to the binding instead of being logged.
            double totalSecond = (double)value;
            try
            {
                // A null parameter throws here, and the caught result is an empty string. A
                // parameter that matches neither name adds no label.
                switch (parameter.ToString())
                {
                    case "RemainingTime":
                        remainTime = ResourceProvider.LoadString("IDS_REMAIN_TIME") + " ";
                        break;
                    case "ElapsedTime":
                        remainTime = ResourceProvider.LoadString("IDS_ELAPSES_TIME") + " ";
                        break;
                }

                // TimeSpan.ToString uses the constant format: 90 seconds gives 00:01:30, and a day
                // or more adds a day part, such as 1.00:00:00. NaN or out-of-range seconds throw
                // here, and the returned text is then only the label.
                remainTime += System.TimeSpan.FromSeconds(totalSecond).ToString();
            }
            catch (Exception ex)
            {
                LogHelper.UILogger.Error("TimeToDisplayConverter exception", ex);
            }

            return remainTime;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
