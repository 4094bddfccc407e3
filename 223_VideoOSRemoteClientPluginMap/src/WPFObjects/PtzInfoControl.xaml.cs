using System.Windows.Controls;

namespace VideoOS.RemoteClient.Plugin.Map.WPFObjects
{
    /// <summary>
    /// The PTZ session row of the map's preset menu; its view model is a <see cref="PtzInfoViewModel"/>.
    /// </summary>
    internal partial class PtzInfoControl : UserControl
    {
        public PtzInfoControl()
        {
            InitializeComponent();
        }
    }
}
