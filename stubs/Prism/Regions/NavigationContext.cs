// Stand-in for Prism 4 (Microsoft.Practices.Prism), which no registry here serves.
using System;

namespace Microsoft.Practices.Prism.Regions
{
    /// <summary>
    /// What a navigation request is about: the service, the target uri and the parameters.
    /// </summary>
    public class NavigationContext
    {
        public NavigationContext(IRegionNavigationService navigationService, Uri uri, NavigationParameters parameters)
        {
            this.NavigationService = navigationService;
            this.Uri = uri;
            this.Parameters = parameters ?? new NavigationParameters();
        }

        public IRegionNavigationService NavigationService { get; private set; }

        public Uri Uri { get; private set; }

        /// <summary>
        /// Never null: an empty set when the request carried none.
        /// </summary>
        public NavigationParameters Parameters { get; private set; }
    }
}
