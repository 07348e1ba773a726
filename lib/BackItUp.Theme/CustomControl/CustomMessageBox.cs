using System.Windows;

namespace BackItUp.Theme.CustomControl
{
    /// <summary>
    /// The program's message box.
    /// </summary>
    public static class CustomMessageBox
    {
        /// <summary>
        /// Shows the message and returns the button pressed.
        /// </summary>
        public static MessageBoxResult Show(string text, string caption, MessageBoxButton button, MessageBoxImage icon)
        {
            return MessageBox.Show(text, caption, button, icon);
        }
    }
}
