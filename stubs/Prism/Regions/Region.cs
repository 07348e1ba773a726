// Stand-in for Prism 4 (Microsoft.Practices.Prism), which no registry here serves.
using System;
using System.Collections.Generic;

namespace Microsoft.Practices.Prism.Regions
{
    /// <summary>
    /// A region that shows one view at a time (its ActiveView), as a ContentControl does.
    /// </summary>
    public class Region : IRegion
    {
        private readonly List<object> views = new List<object>();
        private readonly Dictionary<string, object> namedViews = new Dictionary<string, object>();
        private readonly RegionNavigationService navigationService;
        private object activeView;

        public Region(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentException("A region needs a name.", "name");
            }
            this.Name = name;
            this.navigationService = new RegionNavigationService(this);
        }

        public event EventHandler ActiveViewChanged;

        public string Name { get; private set; }

        /// <summary>
        /// A copy of the views, so that callers may remove views while they enumerate it.
        /// </summary>
        public IEnumerable<object> Views
        {
            get { return this.views.ToArray(); }
        }

        public object ActiveView
        {
            get { return this.activeView; }
        }

        /// <summary>
        /// The region manager whose collection holds this region (set when it is added there).
        /// </summary>
        public IRegionManager RegionManager { get; internal set; }

        public IRegionNavigationService NavigationService
        {
            get { return this.navigationService; }
        }

        /// <summary>
        /// Adds a view; throws InvalidOperationException when the name is already taken.
        /// </summary>
        public IRegionManager Add(object view, string viewName)
        {
            if (view == null)
            {
                throw new ArgumentNullException("view");
            }
            if (viewName != null)
            {
                if (this.namedViews.ContainsKey(viewName))
                {
                    throw new InvalidOperationException("Region '" + this.Name + "' already has a view named '" + viewName + "'.");
                }
                this.namedViews.Add(viewName, view);
            }
            this.views.Add(view);
            return this.RegionManager;
        }

        /// <summary>
        /// Removes the view (nothing happens when it is not here); the region shows nothing when it was active.
        /// </summary>
        public void Remove(object view)
        {
            if (!this.views.Remove(view))
            {
                return;
            }
            string viewName = null;
            foreach (KeyValuePair<string, object> pair in this.namedViews)
            {
                if (ReferenceEquals(pair.Value, view))
                {
                    viewName = pair.Key;
                }
            }
            if (viewName != null)
            {
                this.namedViews.Remove(viewName);
            }
            if (ReferenceEquals(this.activeView, view))
            {
                this.SetActiveView(null);
            }
        }

        public object GetView(string viewName)
        {
            object view;
            if (viewName != null && this.namedViews.TryGetValue(viewName, out view))
            {
                return view;
            }
            return null;
        }

        public void RequestNavigate(Uri source)
        {
            this.RequestNavigate(source, null);
        }

        public void RequestNavigate(Uri source, NavigationParameters parameters)
        {
            this.navigationService.Navigate(source, parameters, true);
        }

        /// <summary>
        /// Makes a view of this region the active one.
        /// </summary>
        internal void Activate(object view)
        {
            if (!this.views.Contains(view))
            {
                throw new InvalidOperationException("The view is not in region '" + this.Name + "'.");
            }
            this.SetActiveView(view);
        }

        private void SetActiveView(object view)
        {
            if (ReferenceEquals(this.activeView, view))
            {
                return;
            }
            this.activeView = view;
            EventHandler handler = this.ActiveViewChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }
}
