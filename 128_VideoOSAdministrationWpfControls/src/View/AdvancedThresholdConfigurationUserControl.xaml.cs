/*
 * Code-behind for the advanced threshold configuration view; the constructor only loads its markup
 * through InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;

namespace VideoOS.Administration.WpfControls.View
{
    /// <summary>
    /// Interaction logic for AdvancedThresholdConfigurationUserControl.xaml
    /// </summary>
    public partial class AdvancedThresholdConfigurationUserControl
    {
        public AdvancedThresholdConfigurationUserControl()
        {
            InitializeComponent();
        }
    }
}
