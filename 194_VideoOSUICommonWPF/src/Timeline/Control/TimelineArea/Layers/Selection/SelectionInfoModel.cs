/*
 * Holds the start time, end time and duration of a selection as preformatted strings for binding.
 * Each setter raises PropertyChanged with the property's name, but only when the value actually
 * changes.
 */
using System.ComponentModel;

namespace VideoOS.UI.Common.WPF.Timeline.Control.TimelineArea.Layers.Selection
{
    public class SelectionInfoModel : INotifyPropertyChanged
    {
        private string _startTime;
        private string _endTime;
        private string _duration;

        public event PropertyChangedEventHandler PropertyChanged;

        private void FirePropChanged(string propName)
        {
            // The null-conditional call skips raising the event when nothing has subscribed, such
            // as before a binding attaches.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propName));
        }

        public string StartTime
        {
            get
            {
                return _startTime;
            }
            set
            {
                // String != compares ordinally by value, so assigning the same text again, or null
                // over null, raises no notification.
                if (_startTime != value)
                {
                    _startTime = value;
                    FirePropChanged(nameof(StartTime));
                }
            }
        }

        public string EndTime
        {
            get
            {
                return _endTime;
            }
            set
            {
                if (_endTime != value)
                {
                    _endTime = value;
                    FirePropChanged(nameof(EndTime));
                }
            }
        }

        public string Duration
        {
            get
            {
                return _duration;
            }
            set
            {
                if (_duration != value)
                {
                    _duration = value;
                    FirePropChanged(nameof(Duration));
                }
            }
        }
    }
}
