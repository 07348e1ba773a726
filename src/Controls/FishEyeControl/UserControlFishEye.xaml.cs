/*
 * Keeps the view model's JobView current item in step with the fishEyeList selection.
 */
using System.Windows.Controls;

namespace BackItUp.Modules.Restore.Controls.FishEyeControl
{
    /// <summary>
    /// Interaction logic for UserControlFishEye.xaml
    /// </summary>
    public partial class UserControlFishEye : UserControl
    {
        public UserControlFishEye()
        {
            InitializeComponent();
            // Wired after InitializeComponent, since fishEyeList exists only once the XAML has
            // loaded.
            this.fishEyeList.SelectionChanged += new SelectionChangedEventHandler(fishEyeList_SelectionChanged);
        }

        /// <summary>
        /// Null when DataContext is unset or of another type, because the as cast yields null
        /// instead of throwing.
        /// </summary>
        RestoreSourcesViewModelEX ViewModel { get { return this.DataContext as RestoreSourcesViewModelEX; } }

        void fishEyeList_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            if (null == ViewModel)
                return;

            var selectedItem = this.fishEyeList.SelectedItem;
            // A cleared selection is ignored, so JobView keeps its last current item.
            if (null == selectedItem)
                return;

            ViewModel.JobView.MoveCurrentTo(selectedItem);
        }
    }
}
