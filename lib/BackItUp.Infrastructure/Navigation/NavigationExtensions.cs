using Microsoft.Practices.Prism.Regions;

namespace BackItUp.Infrastructure.Navigation
{
    /// <summary>
    /// Helpers on Prism's navigation types.
    /// </summary>
    public static class NavigationExtensions
    {
        /// <summary>
        /// The parameters the navigation carried; an empty set when it carried none, never null.
        /// </summary>
        public static NavigationParameters GetNavigationParameters(this NavigationContext context)
        {
            if (context == null || context.Parameters == null)
            {
                return new NavigationParameters();
            }

            return context.Parameters;
        }
    }
}
