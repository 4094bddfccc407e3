using System.Windows.Controls;

namespace VideoOS.UI.Common.WPF.CustomControls
{
    /// <summary>
    /// A dialog's OK and Cancel buttons; its DataContext is an <see cref="IOkCancelControlViewModel"/>.
    /// </summary>
    public partial class OkCancelControl : UserControl
    {
        public OkCancelControl()
        {
            InitializeComponent();
        }
    }
}
