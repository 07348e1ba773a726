namespace BackItUp.Infrastructure.Interface
{
    /// <summary>
    /// A view model that says whether its view can go back or forward.
    /// </summary>
    public interface INavigationExtension
    {
        /// <summary>True when the view can go back.</summary>
        bool CanGoBack { get; set; }

        /// <summary>True when the view can go forward.</summary>
        bool CanGoForward { get; set; }
    }
}
