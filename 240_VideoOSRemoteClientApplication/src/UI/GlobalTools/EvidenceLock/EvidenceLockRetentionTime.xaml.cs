/*
 * Code-behind for a WPF user control whose constructor only loads the layout defined in its XAML.
 */
using System.Windows.Controls;

namespace VideoOS.RemoteClient.Application.UI.GlobalTools.EvidenceLock
{
    /// <summary>
    /// Interaction logic for EvidenceLockRetentionTime.xaml.
    /// </summary>
    public partial class EvidenceLockRetentionTime : UserControl
    {
        public EvidenceLockRetentionTime()
        {
            InitializeComponent();
        }
    }
}
