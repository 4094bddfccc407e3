/*
 * Code-behind for the multiple threshold tab view; its constructor only loads the markup.
 */
using System.Windows.Controls;

namespace VideoOS.Administration.WpfControls.View
{
    /// <summary>
    /// Interaction logic for MultipleThresholdTabUserControl.xaml
    /// </summary>
    public partial class MultipleThresholdTabUserControl
    {
        public MultipleThresholdTabUserControl()
        {
            InitializeComponent();
        }
    }
}
