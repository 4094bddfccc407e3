using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;

namespace VideoOS.UI.Common.WPF.Dashboard.Customize
{
    public class CheckedListItem
    {
        private bool _isChecked;

        /// <summary>
        /// Gets and sets the ID of the event source
        /// </summary>
        public int PerformanceStateRuleId { get; set; }

        /// <summary>
        /// Gets and sets the displayed name of the event source
        /// </summary>
        public string PerformanceStateRuleName { get; set; }


        /// <summary>
        /// Setting the value raises OnChecked on every assignment, even when the value does not
        /// change.
        /// </summary>
        public bool IsChecked
        {
            get { return _isChecked; }
            set
            {
                _isChecked = value;
                if (OnChecked != null)
                {
                    OnChecked();
                }
            }
        }

        public event CheckEventHandler OnChecked;
    }
}
