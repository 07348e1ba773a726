using System;
using System.ComponentModel;
using System.Windows;

namespace BackItUp.Theme.CustomControl
{
    /// <summary>
    /// The program's plain window. Closing goes through OnClose, which a derived window may
    /// override to refuse or delay it (the title bar's close button goes there too).
    /// </summary>
    public class NormalWindow : Window
    {
        private bool closingThroughOnClose;

        /// <summary>
        /// Command predicate for the window's commands: always true.
        /// </summary>
        public bool CanExcute()
        {
            return true;
        }

        /// <summary>
        /// Closes the window.
        /// </summary>
        protected virtual void OnClose()
        {
            this.closingThroughOnClose = true;
            this.Close();
        }

        /// <summary>
        /// A close not asked through OnClose (title bar, system menu) is cancelled and handed to OnClose.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);
            if (!e.Cancel && !this.closingThroughOnClose)
            {
                e.Cancel = true;
                this.Dispatcher.BeginInvoke(new Action(this.OnClose));
            }
        }
    }
}
