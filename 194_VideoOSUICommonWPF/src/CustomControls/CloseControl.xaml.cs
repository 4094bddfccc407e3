using System.Windows.Controls;

namespace VideoOS.UI.Common.WPF.CustomControls
{
    /// <summary>
    /// A dialog's Close button; its DataContext is a <see cref="CloseControlViewModel"/>.
    /// </summary>
    public partial class CloseControl : UserControl
    {
        public CloseControl()
        {
            InitializeComponent();
        }
    }
}
