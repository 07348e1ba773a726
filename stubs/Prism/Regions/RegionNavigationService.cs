// Stand-in for Prism 4 (Microsoft.Practices.Prism), which no registry here serves.
using System;
using System.Collections.Generic;
using System.Reflection;
using CommonServiceLocator;

namespace Microsoft.Practices.Prism.Regions
{
    /// <summary>
    /// Navigates a region to the view named by a uri and records each navigation in the journal.
    /// </summary>
    internal class RegionNavigationService : IRegionNavigationService
    {
        private readonly Region region;
        private readonly RegionNavigationJournal journal;

        public RegionNavigationService(Region region)
        {
            this.region = region;
            this.journal = new RegionNavigationJournal(this);
        }

        public IRegionNavigationJournal Journal
        {
            get { return this.journal; }
        }

        /// <summary>
        /// Shows the view named by source.OriginalString: the one the region holds under that name
        /// when it accepts the request (IsNavigationTarget), else a new one from the service locator.
        /// The active view hears OnNavigatedFrom, the new one OnNavigatedTo.
        /// </summary>
        public void Navigate(Uri source, NavigationParameters parameters, bool record)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }
            string viewName = source.OriginalString;
            NavigationContext context = new NavigationContext(this, source, parameters);

            object view = this.region.GetView(viewName);
            if (view != null && !IsNavigationTarget(view, context))
            {
                view = null;
            }
            object newView = null;
            if (view == null)
            {
                newView = ServiceLocator.Current.GetInstance<object>(viewName);
            }

            object activeView = this.region.ActiveView;
            if (activeView != null)
            {
                foreach (INavigationAware aware in GetNavigationAware(activeView))
                {
                    aware.OnNavigatedFrom(context);
                }
            }

            if (newView != null)
            {
                object oldView = this.region.GetView(viewName);
                if (oldView != null)
                {
                    this.region.Remove(oldView);
                }
                this.region.Add(newView, viewName);
                view = newView;
            }
            this.region.Activate(view);
            if (record)
            {
                this.journal.Record(source, context.Parameters);
            }

            foreach (INavigationAware aware in GetNavigationAware(view))
            {
                aware.OnNavigatedTo(context);
            }
        }

        private static bool IsNavigationTarget(object view, NavigationContext context)
        {
            foreach (INavigationAware aware in GetNavigationAware(view))
            {
                if (!aware.IsNavigationTarget(context))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// The view itself and its DataContext (read by reflection), those of them that are INavigationAware.
        /// </summary>
        private static IList<INavigationAware> GetNavigationAware(object view)
        {
            List<INavigationAware> result = new List<INavigationAware>();
            INavigationAware viewAware = view as INavigationAware;
            if (viewAware != null)
            {
                result.Add(viewAware);
            }
            PropertyInfo property = view.GetType().GetProperty("DataContext", BindingFlags.Public | BindingFlags.Instance, null, typeof(object), Type.EmptyTypes, null);
            if (property != null && property.CanRead)
            {
                INavigationAware contextAware = property.GetValue(view, null) as INavigationAware;
                if (contextAware != null && !ReferenceEquals(contextAware, viewAware))
                {
                    result.Add(contextAware);
                }
            }
            return result;
        }
    }
}
