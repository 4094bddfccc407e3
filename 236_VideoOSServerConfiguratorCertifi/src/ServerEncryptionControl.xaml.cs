using VideoOS.ServerConfigurator.CertificateConfigurator.UI.Globalization;
using VideoOS.UI.Common.WPF.Utils.Converters;
using System;
using System.Windows;
using System.Windows.Controls;

namespace VideoOS.ServerConfigurator.CertificateConfigurator.UI
{
    /// <summary>
    /// Interaction logic for ServerEncryptionControl.xaml
    /// </summary>
    public partial class ServerEncryptionControl : UserControl
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ServerEncryptionControl"/> class.
		/// </summary>
		public ServerEncryptionControl()
		{
			InitializeComponent();
			// Touching the converter extension type makes sure its assembly is loaded for the XAML
			// reference; the string result is ignored.
			new NegationConverterExtension().ToString(); // Required to support ${XAML:Converter={ext:NegationConverter}}
		}
	}
}
