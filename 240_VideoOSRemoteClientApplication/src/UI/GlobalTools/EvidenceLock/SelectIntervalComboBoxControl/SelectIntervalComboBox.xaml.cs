/*
 * Code-behind for the interval combo box; it only loads its XAML-defined content.
 */
using System.Windows.Controls;

namespace VideoOS.RemoteClient.Application.UI.GlobalTools.EvidenceLock.SelectIntervalComboBoxControl
{
    public partial class SelectIntervalComboBox
    {
        public SelectIntervalComboBox()
        {
            InitializeComponent();
        }
    }
}
