using System;
using System.Windows;
using VideoOS.Platform.Search;
using VideoOS.Platform.Search.FilterValues;

namespace VideoOS.SearchAgents.Event.SearchUserControl
{
    /// <summary>
    /// Interaction logic for EventsAgentSearchFilterEditControl.
    /// </summary>
    public partial class EventsAgentSearchFilterEditControl: SearchFilterEditControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="EventsAgentSearchFilterEditControl"/> class.
        /// </summary>
        public EventsAgentSearchFilterEditControl()
        {
            InitializeComponent();
        }

        // May be called multiple times, initialize any resources here. 
        /// <summary>
        /// Init this instance.
        /// </summary>
        public override void Init()
        {
            // Init may run more than once; Close must remove this handler before each repeat or
            // the checkbox is updated several times per change.
            FilterValue.Changed += FilterValue_Changed;
            // FilterValue is cast to BoolFilterValue without checking, so this control only works
            // with boolean filter values.
            _checkBox.IsChecked = ((BoolFilterValue)FilterValue).Value;
        }

        // May be called multiple times, close any resources here. 
        /// <summary>
        /// Close this instance.
        /// </summary>
        public override void Close()
        {
            FilterValue.Changed -= FilterValue_Changed;
        }

        private void FilterValue_Changed(object sender, EventArgs e)
        {
           _checkBox.IsChecked = ((BoolFilterValue)FilterValue).Value;
        }

        /// <summary>
        /// Writing the value raises Changed, which sets IsChecked to the same value again; no
        /// further Checked event follows because the state does not change.
        /// </summary>
        private void _checkBox_OnCheckChanged(object sender, RoutedEventArgs e)
        {
            ((BoolFilterValue)FilterValue).Value = _checkBox.IsChecked.GetValueOrDefault();
        }
    }
}
