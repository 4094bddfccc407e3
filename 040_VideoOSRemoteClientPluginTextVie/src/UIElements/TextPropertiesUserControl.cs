using System.Windows;
using System.Windows.Controls;

namespace VideoOS.RemoteClient.Plugin.TextViewItem.UIElements
{
    /// <summary>
    /// User control for the 'Properties' tab item.
    /// </summary>
    public partial class TextPropertiesUserControl : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TextPropertiesUserControl"/> class.
        /// </summary>
        public TextPropertiesUserControl()
        {
            InitializeComponent();
        }
    }
}
