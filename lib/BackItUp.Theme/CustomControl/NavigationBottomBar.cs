using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Utilities.Common;

namespace BackItUp.Theme.CustomControl
{
    /// <summary>
    /// The bar under a step: a Back button bound to the DataContext's GoBackCommand and a
    /// Next button bound to its GoForwardCommand.
    /// </summary>
    public class NavigationBottomBar : UserControl
    {
        /// <summary>
        /// Builds the two buttons.
        /// </summary>
        public NavigationBottomBar()
        {
            Grid grid = new Grid();
            grid.ColumnDefinitions.Add(new ColumnDefinition());
            grid.ColumnDefinitions.Add(new ColumnDefinition());

            Button back = CreateButton("IDS_BACK", "GoBackCommand", HorizontalAlignment.Left);
            Grid.SetColumn(back, 0);
            grid.Children.Add(back);

            Button next = CreateButton("IDS_NEXT", "GoForwardCommand", HorizontalAlignment.Right);
            next.IsDefault = true;
            // A view model with CanGoForward (INavigationExtension) switches Next on and off.
            next.SetBinding(UIElement.IsEnabledProperty, new Binding("CanGoForward") { FallbackValue = true });
            Grid.SetColumn(next, 1);
            grid.Children.Add(next);

            this.Content = grid;
        }

        private static Button CreateButton(string textId, string commandPath, HorizontalAlignment alignment)
        {
            Button button = new Button
            {
                Content = ResourceProvider.LoadString(textId),
                HorizontalAlignment = alignment,
                MinWidth = 90,
                Margin = new Thickness(8),
                Padding = new Thickness(12, 3, 12, 3)
            };
            button.SetBinding(Button.CommandProperty, new Binding(commandPath));
            return button;
        }
    }
}
