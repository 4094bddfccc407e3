/*
 * Code-behind for the registration tab; its constructor only loads the control's XAML-defined
 * content through InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;

using VideoOS.RemoteClient.Application.Controllers;

namespace VideoOS.RemoteClient.StartScreen.Tabs
{
    /// <summary>
    /// Interaction logic for Registration.xaml
    /// </summary>
    internal partial class Registration : UserControl
    {
        public Registration()
        {
            InitializeComponent();
        }
    }
}
