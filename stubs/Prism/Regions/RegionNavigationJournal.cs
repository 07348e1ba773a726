// Stand-in for Prism 4 (Microsoft.Practices.Prism), which no registry here serves.
using System;
using System.Collections.Generic;

namespace Microsoft.Practices.Prism.Regions
{
    /// <summary>
    /// The entries (uri and parameters) that a region was navigated to, with the current one apart.
    /// </summary>
    internal class RegionNavigationJournal : IRegionNavigationJournal
    {
        private readonly RegionNavigationService navigationService;
        private readonly Stack<Entry> backStack = new Stack<Entry>();
        private Entry current;

        public RegionNavigationJournal(RegionNavigationService navigationService)
        {
            this.navigationService = navigationService;
        }

        public bool CanGoBack
        {
            get { return this.backStack.Count > 0; }
        }

        /// <summary>
        /// Navigates again to the previous entry, without recording it anew; nothing happens when there is none.
        /// </summary>
        public void GoBack()
        {
            if (!this.CanGoBack)
            {
                return;
            }
            this.current = this.backStack.Pop();
            this.navigationService.Navigate(this.current.Uri, this.current.Parameters, false);
        }

        internal void Record(Uri uri, NavigationParameters parameters)
        {
            if (this.current != null)
            {
                this.backStack.Push(this.current);
            }
            this.current = new Entry(uri, parameters);
        }

        private class Entry
        {
            public Entry(Uri uri, NavigationParameters parameters)
            {
                this.Uri = uri;
                this.Parameters = parameters;
            }

            public Uri Uri { get; private set; }

            public NavigationParameters Parameters { get; private set; }
        }
    }
}
