using System.Windows.Controls;

namespace VideoOS.UI.Common.WPF.BusyIndicators
{
    /// <summary>
    /// A dot that pulses while it is shown, to tell that work is going on.
    /// </summary>
    public partial class BusyPulseIndicator : UserControl
    {
        public BusyPulseIndicator()
        {
            InitializeComponent();
        }
    }
}
