/*
 * Keeps the timeline list's selected item scrolled into view: the constructor subscribes to
 * SelectionChanged, and the handler scrolls to each new selection.
 */
namespace BackItUp.Modules.Restore.Controls
{
    using System.Windows.Controls;

    public partial class UserControlTimeLine : UserControl
    {
        public UserControlTimeLine()
        {
            this.InitializeComponent();

            this.TimeLine.SelectionChanged += new SelectionChangedEventHandler(this.TimeLine_SelectionChanged);
        }
        private void TimeLine_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Null when the selection is cleared, so there is nothing to scroll to.
            if (this.TimeLine.SelectedItem == null)
            {
                return;
            }
            this.TimeLine.ScrollIntoView(this.TimeLine.SelectedItem);
        }
    }
}
