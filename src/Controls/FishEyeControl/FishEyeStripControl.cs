using System.Windows.Controls;

namespace BackItUp.Modules.Restore.Controls.FishEyeControl
{
    /// <summary>
    /// The strip of job items in the fish-eye control. A plain ListBox: UserControlFishEye reads
    /// its SelectedItem and SelectionChanged, and its XAML sets the items, the horizontal panel
    /// and the item template (Title and Description).
    /// </summary>
    public class FishEyeStripControl : ListBox
    {
    }
}
