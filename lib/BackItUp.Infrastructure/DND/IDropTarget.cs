using System.Windows;

namespace BackItUp.Infrastructure.DND
{
    /// <summary>
    /// A view model that accepts things dropped on its view (see DragDropHelper.IsDropTarget).
    /// </summary>
    public interface IDropTarget
    {
        /// <summary>True when the dragged data can be dropped here.</summary>
        bool CanDrop(DragEventArgs e, int insertionIndex);

        /// <summary>Takes the dropped data.</summary>
        void Drop(DragEventArgs e, int insertionIndex);
    }
}
