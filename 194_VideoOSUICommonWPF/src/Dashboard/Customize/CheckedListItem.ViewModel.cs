/*
 * Pairs a performance-state rule id and name with a checked flag for a tick list; setting
 * IsChecked invokes OnChecked only when the value actually changes, and assigning the current
 * value does nothing.
 */
using VideoOS.Common.State;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;

namespace VideoOS.UI.Common.WPF.Dashboard.Customize
{
    public delegate void CheckEventHandler();

    public class CheckedListItem : ViewModelBase
    {
        public int PerformanceStateRuleId { get; internal set; }

        internal string PerformanceStateRuleName { get; set; }
        
        public string BindIcon
        {
            // Fixed pack URI, so every item shows the same icon.
            get => "/VideoOS.UI.Common.WPF;component/Images/PerformanceMonitoring.ico";
        }

        public bool IsChecked
        {
            get => _isChecked;
            set
            {
                if (_isChecked != value)
                {
                    _isChecked = value;
                    OnChecked?.Invoke();
                }
            }
        }

        public bool DoNotCheck { get; set; } = false;

        private bool _isChecked;
        
        public event CheckEventHandler OnChecked;      
    }
}
