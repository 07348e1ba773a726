// Stand-in for Prism 4 (Microsoft.Practices.Prism), which no registry here serves.
using System;
using System.Windows.Input;

namespace Microsoft.Practices.Prism.Commands
{
    /// <summary>
    /// A command that calls delegates with its parameter as T (default(T) for a null parameter).
    /// </summary>
    public class DelegateCommand<T> : ICommand
    {
        private readonly Action<T> execute;
        private readonly Func<T, bool> canExecute;

        public DelegateCommand(Action<T> execute)
            : this(execute, null)
        {
        }

        public DelegateCommand(Action<T> execute, Func<T, bool> canExecute)
        {
            if (execute == null)
            {
                throw new ArgumentNullException("execute");
            }
            this.execute = execute;
            this.canExecute = canExecute;
        }

        /// <summary>
        /// Never raised: the callers' predicates do not change their answer.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add { }
            remove { }
        }

        public bool CanExecute(object parameter)
        {
            return this.canExecute == null || this.canExecute(ToT(parameter));
        }

        public void Execute(object parameter)
        {
            this.execute(ToT(parameter));
        }

        private static T ToT(object parameter)
        {
            return parameter == null ? default(T) : (T)parameter;
        }
    }
}
