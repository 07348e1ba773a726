using System;
using System.Windows.Input;

namespace BackItUp.Infrastructure
{
    /// <summary>
    /// A command made of two delegates, requeried by WPF's CommandManager.
    /// </summary>
    public class GenericCommand : ICommand
    {
        /// <summary>
        /// Says whether the command can run; null means it always can.
        /// </summary>
        public Func<object, bool> CanExecuteCallback { get; set; }

        /// <summary>
        /// Runs the command; null means it does nothing.
        /// </summary>
        public Action<object> ExecuteCallback { get; set; }

        /// <summary>
        /// Raised when WPF requeries the commands.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        /// <summary>
        /// Asks CanExecuteCallback, true when there is none.
        /// </summary>
        public bool CanExecute(object parameter)
        {
            return this.CanExecuteCallback == null || this.CanExecuteCallback(parameter);
        }

        /// <summary>
        /// Calls ExecuteCallback.
        /// </summary>
        public void Execute(object parameter)
        {
            if (this.ExecuteCallback != null)
            {
                this.ExecuteCallback(parameter);
            }
        }
    }
}
