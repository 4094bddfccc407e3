using System.Windows;
using System.Windows.Controls;

namespace VideoOS.RemoteClient.StartScreen.Tabs {
    /// <summary>
    /// Interaction logic for Upgrade.xaml
    /// </summary>
    partial class Upgrade : UserControl {
        /// <summary>
        /// This tab holds an empty grid, so it shows no content.
        /// </summary>
        public Upgrade() {
            InitializeComponent();
        }
    }
}
