using System;
using System.Collections.Generic;
using System.Linq;
using BackItUp.Infrastructure.Events;
using BackItUp.Infrastructure.Interface;
using BackItUp.NLogger;
using BIUCore.Models;
using CommonServiceLocator;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Prism.Regions;

namespace BackItUp.Infrastructure.Navigation
{
    /// <summary>
    /// Moves the program between its main views, through the program's region manager and
    /// event aggregator (both taken from the service locator).
    /// </summary>
    public class ViewController
    {
        /// <summary>The region holding the main views.</summary>
        private const string MainRegionName = "MainRegion";

        /// <summary>The name of the home view.</summary>
        private const string HomeViewName = "HomeView";

        private static readonly object instanceLock = new object();
        private static ViewController instance;

        private object currentView;

        /// <summary>
        /// Subscribes to CurrentViewUpdatedEvent, so that CurrentView follows it.
        /// </summary>
        private ViewController()
        {
            IEventAggregator eventAggregator = ServiceLocator.Current.GetInstance<IEventAggregator>();
            eventAggregator.GetEvent<CurrentViewUpdatedEvent>().Subscribe(this.OnCurrentViewUpdated, ThreadOption.PublisherThread);
        }

        /// <summary>
        /// The one controller, made on first use (the service locator must be set by then).
        /// </summary>
        public static ViewController Instance
        {
            get
            {
                lock (instanceLock)
                {
                    if (instance == null)
                    {
                        instance = new ViewController();
                    }

                    return instance;
                }
            }
        }

        /// <summary>
        /// The payload last published with CurrentViewUpdatedEvent (the view model on screen).
        /// </summary>
        public object CurrentView
        {
            get { return this.currentView; }
        }

        /// <summary>
        /// Adds the view of the given type, made by the container, to the region under the
        /// given name, unless the region already holds a view of that name.
        /// </summary>
        public void AddView(string regionName, string viewName, Type viewType)
        {
            IRegion region = GetRegionManager().Regions[regionName];
            if (region.GetView(viewName) != null)
            {
                return;
            }

            object view = ServiceLocator.Current.GetInstance(viewType);
            region.Add(view, viewName);
        }

        /// <summary>
        /// Navigates the main region to the home view and removes the region's other views,
        /// cleaning up those (or their DataContext) that implement ICleanup.
        /// </summary>
        public void GotoHomeView(object parameter)
        {
            IRegionManager regionManager = GetRegionManager();
            regionManager.RequestNavigate(MainRegionName, new Uri(HomeViewName, UriKind.Relative));

            IRegion region = regionManager.Regions[MainRegionName];
            object homeView = region.GetView(HomeViewName);
            List<object> otherViews = region.Views.Where(view => view != homeView).ToList();
            foreach (object view in otherViews)
            {
                region.Remove(view);
                CleanupView(view);
            }
        }

        /// <summary>
        /// Asks the cloud sign-in service to sign in to the target and publishes its answer
        /// (true: signed in) with VerifyAccountEvent.
        /// </summary>
        public void GotoSignInView(bool isRestore, OnlineTarget target)
        {
            bool signedIn = CloudSignIn.SignIn(isRestore, target);
            IEventAggregator eventAggregator = ServiceLocator.Current.GetInstance<IEventAggregator>();
            eventAggregator.GetEvent<VerifyAccountEvent>().Publish(signedIn);
        }

        private static IRegionManager GetRegionManager()
        {
            return ServiceLocator.Current.GetInstance<IRegionManager>();
        }

        /// <summary>
        /// Calls Cleanup on the view, or on its DataContext (read by reflection, so that no WPF
        /// type is named), whichever implements ICleanup.
        /// </summary>
        private static void CleanupView(object view)
        {
            ICleanup cleanup = view as ICleanup;
            if (cleanup == null)
            {
                System.Reflection.PropertyInfo dataContext = view.GetType().GetProperty("DataContext");
                if (dataContext != null && dataContext.GetIndexParameters().Length == 0)
                {
                    cleanup = dataContext.GetValue(view, null) as ICleanup;
                }
            }

            if (cleanup != null)
            {
                LogHelper.UILogger.DebugFormat("ViewController: cleaning up {0}", cleanup.GetType().Name);
                cleanup.Cleanup();
            }
        }

        private void OnCurrentViewUpdated(object view)
        {
            this.currentView = view;
        }
    }
}
