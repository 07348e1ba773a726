using System;
using System.ComponentModel;
using System.Windows;
using Microsoft.Practices.Prism.Regions;

namespace BackItUp.Infrastructure
{
    /// <summary>
    /// Base of the view models: change notification, the view's Loaded/Unloaded hooks,
    /// the shared command predicate and the parameters the view was navigated with.
    /// Holds no WPF-typed field, so the class loads where WPF is missing (Mono).
    /// </summary>
    public class ViewModelBase : INotifyPropertyChanged
    {
        /// <summary>
        /// Raised when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The parameters of the last navigation to this view model.
        /// </summary>
        public NavigationParameters ComplexParamObject { get; set; }

        /// <summary>
        /// Called by the view when it is loaded. Does nothing here.
        /// </summary>
        public virtual void Loaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Called by the view when it is unloaded. Does nothing here.
        /// </summary>
        public virtual void Unloaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Command predicate shared by the commands: always true.
        /// </summary>
        public bool CanExcute()
        {
            return true;
        }

        /// <summary>
        /// Command predicate shared by the commands: always true.
        /// </summary>
        public bool CanExcute(object parameter)
        {
            return true;
        }

        /// <summary>
        /// Raises PropertyChanged for the given property name.
        /// </summary>
        protected void RaisePropertyChanged(string name)
        {
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }

        /// <summary>
        /// Queues the action on the application's dispatcher; runs it at once when there is
        /// no application.
        /// </summary>
        protected void RunOnUIThreadAsync(Action action)
        {
            Application application = Application.Current;
            if (application == null)
            {
                action();
            }
            else
            {
                application.Dispatcher.BeginInvoke(action);
            }
        }
    }
}
