using System.Windows;

namespace BackItUp.Infrastructure.DND
{
    /// <summary>
    /// Attached property IsDropTarget: an element carrying it accepts drops and hands them to
    /// its DataContext, when that is an IDropTarget.
    /// </summary>
    public static class DragDropHelper
    {
        /// <summary>
        /// The IsDropTarget attached property.
        /// </summary>
        public static readonly DependencyProperty IsDropTargetProperty =
            DependencyProperty.RegisterAttached(
                "IsDropTarget",
                typeof(bool),
                typeof(DragDropHelper),
                new PropertyMetadata(false, OnIsDropTargetChanged));

        /// <summary>Reads IsDropTarget.</summary>
        public static bool GetIsDropTarget(DependencyObject element)
        {
            return (bool)element.GetValue(IsDropTargetProperty);
        }

        /// <summary>Writes IsDropTarget.</summary>
        public static void SetIsDropTarget(DependencyObject element, bool value)
        {
            element.SetValue(IsDropTargetProperty, value);
        }

        private static void OnIsDropTargetChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Elements that are not UIElements cannot take drops, so setting the property on them
            // does nothing.
            UIElement element = d as UIElement;
            if (element == null)
            {
                return;
            }

            // Unhooking first keeps the handlers from being attached twice when true is set again.
            // Removing a handler that was never added does nothing.
            element.DragOver -= OnDragOver;
            element.Drop -= OnDrop;

            bool isDropTarget = (bool)e.NewValue;
            element.AllowDrop = isDropTarget;
            if (isDropTarget)
            {
                element.DragOver += OnDragOver;
                element.Drop += OnDrop;
            }
        }

        private static IDropTarget GetDropTarget(object sender)
        {
            FrameworkElement element = sender as FrameworkElement;
            // The DataContext is read on each event, so a view model swapped in later gets the
            // drops.
            return element == null ? null : element.DataContext as IDropTarget;
        }

        private static void OnDragOver(object sender, DragEventArgs e)
        {
            IDropTarget target = GetDropTarget(sender);
            // Every drop passes -1 as the insertion index. Handled is set even when the drop is
            // refused, so outer elements do not change the None effect.
            e.Effects = (target != null && target.CanDrop(e, -1)) ? DragDropEffects.Copy : DragDropEffects.None;
            e.Handled = true;
        }

        private static void OnDrop(object sender, DragEventArgs e)
        {
            IDropTarget target = GetDropTarget(sender);
            // Without a target the Drop event stays unhandled and bubbles on.
            if (target != null)
            {
                target.Drop(e, -1);
                e.Handled = true;
            }
        }
    }
}
