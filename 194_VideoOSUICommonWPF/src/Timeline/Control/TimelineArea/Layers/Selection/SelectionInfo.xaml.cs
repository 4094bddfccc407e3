using System.Windows.Controls;

namespace VideoOS.UI.Common.WPF.Timeline.Control.TimelineArea.Layers.Selection
{
    /// <summary>
    /// Interaction logic for SelectionInfo.xaml
    /// </summary>
    public partial class SelectionInfo : UserControl
    {
        /// <summary>
        /// Model present to XAML
        /// </summary>
        public SelectionInfoModel Model { get; private set; }

        public SelectionInfo()
        {
            InitializeComponent();

            // The model is created once and exposed, so owners set the texts through it rather
            // than replacing the data context.
            Model = new SelectionInfoModel();
            DataContext = Model;
        }
    }
}
