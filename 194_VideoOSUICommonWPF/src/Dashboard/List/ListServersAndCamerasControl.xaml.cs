using System.Windows.Controls;

namespace VideoOS.UI.Common.WPF.Dashboard.List
{
    /// <summary>
    /// The dashboard's details list: the servers of the chosen server type, the cameras and this client's own load;
    /// its DataContext is the <see cref="ListServersAndCamerasModel"/>.
    /// </summary>
    public partial class ListServersAndCamerasControl : UserControl
    {
        public ListServersAndCamerasControl()
        {
            InitializeComponent();
        }
    }
}
