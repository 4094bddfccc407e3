using System.Windows;

namespace VideoOS.LogServer.UI
{
    /// <summary>
    /// The window of the window mode (-x): shows the service status of its
    /// <see cref="ServiceWindowViewModel"/>.
    /// </summary>
    public partial class ServiceWindow : Window
    {
        public ServiceWindow()
        {
            InitializeComponent();
        }
    }
}
