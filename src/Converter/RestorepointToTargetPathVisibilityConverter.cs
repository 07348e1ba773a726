/*
 * Decides whether the target path element shows for a restore point. Points whose version is
 * BIU_Backup or Unknown show it unless the job is online, and every other version hides it.
 * IsInverse flips the result.
 */
using System;
using System.Windows;
using System.Windows.Data;

using BackItUp.Modules.Restore.Models;

using BIUCore.Models;

using LocalFileRestore;

namespace BackItUp.Modules.Restore.Converter
{
    /// <summary>
    /// RestorepointToTargetPathVisibilityConverter
    /// </summary>
    public class RestorepointToTargetPathVisibilityConverter : IValueConverter
    {
        /// <summary>
        /// IsInverse
        /// </summary>
        public bool IsInverse { get; set; }

        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            Visibility visibility = Visibility.Visible;

            // A null item returns Visible before IsInverse is applied, so an inverse converter
            // also yields Visible here.
            if (value == null)
            {
                return visibility;
            }

            // The direct cast throws InvalidCastException for any non-null value that is not a
            // UIRestorepointData, and nothing here catches it.
            UIRestorepointData item = (UIRestorepointData)value;
            switch (item.Version)
            {
                case DataVersion.BIU_Backup:
                case DataVersion.Unknown:
                    {
                        if (item.GetJobTarget() == JobTarget.Online)
                        {
                            visibility = Visibility.Collapsed;
                        }
                    }
                    break;
                default:
                    {
                        visibility = Visibility.Collapsed;
                    }
                    break;
            }

            // Inverse Convert
            if (this.IsInverse)
            {
                // Example: an Unknown-version local point is Visible, and IsInverse turns that
                // into Collapsed. An online point goes the other way, from Collapsed to Visible.
                if (visibility == Visibility.Collapsed)
                {
                    visibility = Visibility.Visible;
                }
                else
                {
                    visibility = Visibility.Collapsed;
                }
            }

            return visibility;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
