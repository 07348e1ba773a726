using System;
using System.Windows;
using System.Windows.Controls;

namespace BackItUp.Theme.CustomControl
{
    /// <summary>
    /// A small loading indicator (an indeterminate progress bar) that runs until Dispose.
    /// </summary>
    public class ImageAnim : UserControl, IDisposable
    {
        private readonly ProgressBar progressBar;

        /// <summary>
        /// Builds the running indicator.
        /// </summary>
        public ImageAnim()
        {
            this.progressBar = new ProgressBar
            {
                IsIndeterminate = true,
                Width = 120,
                Height = 6,
                Margin = new Thickness(4),
                HorizontalAlignment = HorizontalAlignment.Center
            };
            this.Content = this.progressBar;
        }

        /// <summary>
        /// Stops the animation; whether the indicator shows is left to its Visibility.
        /// </summary>
        public void Dispose()
        {
            this.progressBar.IsIndeterminate = false;
        }
    }
}
