// Stand-in for Prism 4 (Microsoft.Practices.Prism), which no registry here serves.
using System;

namespace Microsoft.Practices.Prism.Commands
{
    /// <summary>
    /// A command that calls delegates without a parameter.
    /// </summary>
    public class DelegateCommand : DelegateCommand<object>
    {
        public DelegateCommand(Action execute)
            : this(execute, null)
        {
        }

        public DelegateCommand(Action execute, Func<bool> canExecute)
            : base(parameter => execute(), canExecute == null ? null : new Func<object, bool>(parameter => canExecute()))
        {
        }
    }
}
