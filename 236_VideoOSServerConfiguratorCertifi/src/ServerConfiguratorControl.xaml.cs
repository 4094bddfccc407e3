using System.Windows;
using System.Windows.Controls;
using VideoOS.ServerConfigurator.CertificateConfigurator.UI.Globalization;
using VideoOS.ServerConfigurator.Common;
using VideoOS.ServerConfigurator.Interfaces;

namespace VideoOS.ServerConfigurator.CertificateConfigurator.UI
{
    /// <summary>
    /// Interaction logic for ServerConfiguratorControl.xaml
    /// </summary>
    public partial class ServerConfiguratorControl : UserControl
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ServerConfiguratorControl"/> class.
		/// </summary>
		public ServerConfiguratorControl()
		{
			// Loads the XAML that binds to ServerConfiguratorViewModel.
			InitializeComponent();
		}
	}
}
