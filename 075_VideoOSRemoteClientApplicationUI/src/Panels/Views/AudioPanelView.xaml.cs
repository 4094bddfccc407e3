/*
 * Code-behind for the audio panel view, whose constructor only loads its XAML.
 */
using System.Windows.Controls;

namespace VideoOS.RemoteClient.Application.UI.Panels.Views
{
    public partial class AudioPanelView : UserControl
    {
        public AudioPanelView()
        {
            InitializeComponent();
        }
    }
}
