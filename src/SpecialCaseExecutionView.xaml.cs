/*
 * Code-behind for the special-case restore view. MEF exports it as one shared instance, and the
 * imported SpecialCaseExecutionViewModel becomes its DataContext.
 */
using System.ComponentModel.Composition;
using System.Windows.Controls;

namespace BackItUp.Modules.Restore
{
    /// <summary>
    /// SpecialCaseExecutionView.xaml 的交互逻辑
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public partial class SpecialCaseExecutionView : UserControl
    {
        public SpecialCaseExecutionView()
        {
            InitializeComponent();
        }

        #region Properties

        /// <summary>
        /// ViewModel which can make this View works.
        /// </summary>
        [Import]
        public SpecialCaseExecutionViewModel ViewModel
        {
            get
            {
                // This returns null when the DataContext holds any other type, because it is read
                // back with as.
                return this.DataContext as SpecialCaseExecutionViewModel;
            }
            set
            {
                this.DataContext = value;
            }
        }
        #endregion
    }
}
