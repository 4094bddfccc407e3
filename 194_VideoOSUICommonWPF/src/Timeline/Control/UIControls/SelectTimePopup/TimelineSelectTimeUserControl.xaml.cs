/*
 * Groups three single-time pickers, a close button and an OK button to form the content of the
 * timeline's select-time popup. Each slot's visibility, header and time pass straight through to
 * its inner picker, which converts between UTC and the shared time zone. The buttons do no work
 * themselves; they raise CloseButtonClickEvent and OKButtonClickEvent for the host to act on.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Effects;
namespace VideoOS.UI.Common.WPF.Timeline.Control.UIControls.SelectTimePopup
{
    /// <summary>
    /// Interaction logic for TimelineSelectTimeUserControl.xaml
    /// </summary>
    public partial class TimelineSelectTimeUserControl : UserControl
    {
        public event EventHandler CloseButtonClickEvent;
        public event EventHandler OKButtonClickEvent;

        /// <summary>
        /// The setter gives all three pickers the same zone so their UTC conversions agree; the
        /// getter reads only the first picker, which matches the others as long as zones are set
        /// only through this property.
        /// </summary>
        public TimeZoneInfo TimeZone
        {
            get => _selectTimeUserControl1.TimeZone;
            set
            {
                _selectTimeUserControl1.TimeZone = value;
                _selectTimeUserControl2.TimeZone = value;
                _selectTimeUserControl3.TimeZone = value;
            }
        }

        public TimelineSelectTimeUserControl()
        {
            InitializeComponent();
            // Keyboard focus starts in the hours field of the first picker, the slot that every
            // open mode of the popup shows.
            _selectTimeUserControl1.FocusOnHours();
        }

        public Visibility SelectTime1Visibility
        {
            get
            {
                return _selectTimeUserControl1.Visibility;
            }
            set
            {
                _selectTimeUserControl1.Visibility = value;
            }
        }

        public Visibility SelectTime2Visibility
        {
            get
            {
                return _selectTimeUserControl2.Visibility;
            }
            set
            {
                _selectTimeUserControl2.Visibility = value;
            }
        }

        public Visibility SelectTime3Visibility
        {
            get
            {
                return _selectTimeUserControl3.Visibility;
            }
            set
            {
                _selectTimeUserControl3.Visibility = value;
            }
        }

        public string OKButtonLabel
        {
            get
            {
                // Returns null when the button content is something other than a string.
                return _okButton.Content as string;
            }
            set
            {
                _okButton.Content = value;
            }
        }
 
        public string SelectTime1Header
        {
            get
            {
                return _selectTimeUserControl1.Header;
            }
            set
            {
                _selectTimeUserControl1.Header = value;
            }
        }

        public string SelectTime2Header
        {
            get
            {
                return _selectTimeUserControl2.Header;
            }
            set
            {
                _selectTimeUserControl2.Header = value;
            }
        }

        public string SelectTime3Header
        {
            get
            {
                return _selectTimeUserControl3.Header;
            }
            set
            {
                _selectTimeUserControl3.Header = value;
            }
        }

        /// <summary>
        /// Values are UTC: the inner picker converts to its time zone on set and back to UTC on
        /// get, keeping the time down to the millisecond.
        /// </summary>
        public DateTime SelectTime1Time
        {
            get
            {
                return _selectTimeUserControl1.Time;
            }
            set
            {
                _selectTimeUserControl1.Time = value;
            }
        }

        public DateTime SelectTime2Time
        {
            get
            {
                return _selectTimeUserControl2.Time;
            }
            set
            {
                _selectTimeUserControl2.Time = value;
            }
        }

        public DateTime SelectTime3Time
        {
            get
            {
                return _selectTimeUserControl3.Time;
            }
            set
            {
                _selectTimeUserControl3.Time = value;
            }
        }
        private void _closeButton_Click(object sender, EventArgs e)
        {
            // The null-conditional invoke makes a click with no subscriber do nothing.
            CloseButtonClickEvent?.Invoke(this, new EventArgs());
        }

        private void OKButton_Click(object sender, RoutedEventArgs e)
        {
            // Raising the event is all this does; the popup host closes the popup when it handles
            // the event.
            OKButtonClickEvent?.Invoke(this, new EventArgs());
        }
    }
}
