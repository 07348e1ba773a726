using System;
using System.Windows;
using System.Windows.Interop;

namespace BackItUp.Theme.CustomControl
{
    /// <summary>
    /// The application's main window as a WinForms owner (for WinForms dialogs).
    /// </summary>
    public class ShellWin32Window : System.Windows.Forms.IWin32Window
    {
        private readonly IntPtr handle;

        /// <summary>
        /// Takes the main window's handle now; IntPtr.Zero when there is no main window.
        /// </summary>
        public ShellWin32Window()
        {
            Application application = Application.Current;
            if (application != null)
            {
                this.handle = application.Dispatcher.CheckAccess()
                    ? GetMainWindowHandle(application)
                    : (IntPtr)application.Dispatcher.Invoke(new Func<IntPtr>(() => GetMainWindowHandle(application)));
            }
        }

        /// <summary>
        /// The main window's handle, IntPtr.Zero when none.
        /// </summary>
        public IntPtr Handle
        {
            get { return this.handle; }
        }

        private static IntPtr GetMainWindowHandle(Application application)
        {
            Window mainWindow = application.MainWindow;
            return mainWindow == null ? IntPtr.Zero : new WindowInteropHelper(mainWindow).Handle;
        }
    }
}
