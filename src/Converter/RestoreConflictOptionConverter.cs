using System;
using System.Windows.Data;

using BIUCore.Models;

namespace BackItUp.Modules.Restore.Converter
{
    public class RestoreConflictOptionConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Compares the value with the option that ConverterParameter names (case-insensitive),
            // since several names share one value, so each radio button stands for one option.
            // Throws if value is not a ConflictOption or the parameter is null or no option name.
            if ((ConflictOption)value == (ConflictOption)Enum.Parse(typeof(ConflictOption), parameter.ToString(), true))
            {
                return true;
            }
            return false;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            bool isChecked = (bool)value;
            ConflictOption option = ConflictOption.ReplaceAlways;
            if (!isChecked)
            {
                // For Radio buttons, an unchecked item leaves the option that the checked one set.
                return Binding.DoNothing;
            }

            // Unlike Convert, this match is case-sensitive. An unknown parameter returns
            // ReplaceAlways.
            switch (parameter.ToString())
            {
                case "ReplaceAlways":
                    option = ConflictOption.ReplaceAlways;
                    break;
                case "Rename":
                    option = ConflictOption.Rename;
                    break;
                case "DonnotReplace":
                    option = ConflictOption.DonnotReplace;
                    break;
                case "AskMe":
                    option = ConflictOption.AskMe;
                    break;
            }
            return option;
        }

        #endregion
    }
}
