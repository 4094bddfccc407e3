/*
 * Hosts the time selection control in a WPF popup that closes on an outside click, appears at the
 * mouse pointer, and can be opened in three ways: one time, a from/to pair, or from/center/to.
 * Each open method fills the button label and the header, visibility and time of the hosted
 * control's three slots, then shows the popup. Times passed in and read back are UTC. The hosted
 * control displays them in the time zone copied from the appearance controller when the popup is
 * built. OK raises TimesChangedEvent and then closes the popup; the close button only closes it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using VideoOS.UI.Common.WPF.Timeline.Control.Controllers;

namespace VideoOS.UI.Common.WPF.Timeline.Control.UIControls.SelectTimePopup
{
    internal class TimelineSelectTimePopup
    {
        /// <summary>
        /// Static, so it is shared by every instance: it holds the moment any of these popups last
        /// closed. The guarded open methods use it to ignore requests that arrive too soon after a
        /// close. Starting at MinValue makes the first request always pass.
        /// </summary>
        private static DateTime _timePopupLastCloseTime = DateTime.MinValue;


        private AppearanceAndBehaviourController _appearanceAndBehaviourController;
        private TimeAndSpanController _timeAndSpanController;
        /// <summary>
        /// One hosted control per popup, reused by each open call, so a slot keeps whatever an
        /// earlier call wrote until a later call overwrites it.
        /// </summary>
        private TimelineSelectTimeUserControl _timelineSelectTimeUserControl = new TimelineSelectTimeUserControl();
        private Popup _popup = new Popup();

        public event EventHandler TimesChangedEvent;
        public TimeAndSpanController TimeAndSpanController { get => _timeAndSpanController; }
        public AppearanceAndBehaviourController AppearanceAndBehaviourController { get => _appearanceAndBehaviourController; }



        /// <summary>
        /// Wires close tracking and both buttons, then copies the time zone once; this instance
        /// does not see a later change to the controller's time zone.
        /// </summary>
        public TimelineSelectTimePopup(TimeAndSpanController timeAndSpanController, AppearanceAndBehaviourController appearanceAndBehaviourController, UIElement parent)
        {
            _popup.Closed += _popup_Closed;

            _timeAndSpanController = timeAndSpanController;
            _appearanceAndBehaviourController = appearanceAndBehaviourController;

            
            _popup.AllowsTransparency = true;
            // With StaysOpen false, a click outside closes the popup, which raises Closed and
            // records the shared close time.
            _popup.StaysOpen = false;
            _popup.PopupAnimation = PopupAnimation.None;
            // The popup opens at the mouse pointer, and its placement is computed against the
            // parent element.
            _popup.Placement = PlacementMode.MousePoint;
            _popup.PlacementTarget = parent;
            _popup.Child = _timelineSelectTimeUserControl;
            _timelineSelectTimeUserControl.OKButtonClickEvent += _timelineSelectTimeUserControl_OKButtonClickEvent;
            _timelineSelectTimeUserControl.CloseButtonClickEvent += _timelineSelectTimeUserControl_CloseButtonClickEvent;
            _timelineSelectTimeUserControl.TimeZone = _appearanceAndBehaviourController.TimeZone;
        }

        private void _popup_Closed(object sender, EventArgs e)
        {
            _timePopupLastCloseTime = DateTime.Now;
        }

        public TimelineSelectTimeUserControl TimelineSelectTimeUserControl => _timelineSelectTimeUserControl;

        /// <summary>
        /// Reads the same slot as FromTime: slot 1 holds the single chosen time in select-time mode
        /// and the start of the range in the other modes.
        /// </summary>
        public DateTime Time => _timelineSelectTimeUserControl.SelectTime1Time;


        public DateTime FromTime => _timelineSelectTimeUserControl.SelectTime1Time;

        public DateTime CenterTime => _timelineSelectTimeUserControl.SelectTime2Time;

        public DateTime ToTime => _timelineSelectTimeUserControl.SelectTime3Time;

        public bool IsOpen => _popup.IsOpen;
        public object Tag { get; set; }

        public void OpenSelectTimeMode(DateTime time)
        {
            // Example: a close at 12:00:00.000 and a request at 12:00:00.150 are 150 ms apart,
            // under 200, so the call returns and the popup stays shut.
            if (DateTime.Now - _timePopupLastCloseTime < TimeSpan.FromMilliseconds(200))
            {
                return;
            }

            _timelineSelectTimeUserControl.OKButtonLabel=resources.Strings.GoToButtonLabel;
            
            _timelineSelectTimeUserControl.SelectTime1Visibility = Visibility.Visible;
            _timelineSelectTimeUserControl.SelectTime1Header = resources.Strings.SelectTimeHeaderSelectTime;
            _timelineSelectTimeUserControl.SelectTime1Time = time;

            // A collapsed slot keeps its old value but is not shown, and nothing in this mode
            // reads it.
            _timelineSelectTimeUserControl.SelectTime2Visibility = Visibility.Collapsed;
            
            _timelineSelectTimeUserControl.SelectTime3Visibility = Visibility.Collapsed;

            _popup.IsOpen = true;
        }

        public void OpenSelectFromToTimeMode(DateTime fromTime, DateTime toTime)
        {
            if (DateTime.Now - _timePopupLastCloseTime < TimeSpan.FromMilliseconds(200))
            {
                return;
            }
            _timelineSelectTimeUserControl.OKButtonLabel = resources.Strings.OKButtonLabel;

            _timelineSelectTimeUserControl.SelectTime1Visibility = Visibility.Visible;
            _timelineSelectTimeUserControl.SelectTime1Header = resources.Strings.SelectTimeHeaderFromTime;
            _timelineSelectTimeUserControl.SelectTime1Time = fromTime;

            _timelineSelectTimeUserControl.SelectTime2Visibility = Visibility.Collapsed;
            
            _timelineSelectTimeUserControl.SelectTime3Visibility = Visibility.Visible;
            _timelineSelectTimeUserControl.SelectTime3Header = resources.Strings.SelectTimeHeaderToTime;
            _timelineSelectTimeUserControl.SelectTime3Time = toTime;

            _popup.IsOpen = true;
        }

        public void OpenSelectFromCenterToTimeMode(DateTime fromTime, DateTime centerTime, DateTime toTime)
        {
            // This mode opens without the 200 ms check that the other two apply.
            _timelineSelectTimeUserControl.OKButtonLabel = resources.Strings.OKButtonLabel;

            _timelineSelectTimeUserControl.SelectTime1Visibility = Visibility.Visible;
            _timelineSelectTimeUserControl.SelectTime1Header = resources.Strings.SelectTimeHeaderFromTime;
            _timelineSelectTimeUserControl.SelectTime1Time = fromTime;

            _timelineSelectTimeUserControl.SelectTime2Visibility = Visibility.Visible;
            _timelineSelectTimeUserControl.SelectTime2Header = resources.Strings.SelectTimeHeaderCenterTime;
            _timelineSelectTimeUserControl.SelectTime2Time = centerTime;

            _timelineSelectTimeUserControl.SelectTime3Visibility = Visibility.Visible;
            _timelineSelectTimeUserControl.SelectTime3Header = resources.Strings.SelectTimeHeaderToTime;
            _timelineSelectTimeUserControl.SelectTime3Time = toTime;

            _popup.IsOpen = true;
        }

        //EventHandler which is called when user has selected desired time. 
        private void _timelineSelectTimeUserControl_OKButtonClickEvent(object sender, EventArgs e)
        {
            // Handlers run while the popup is still open and its slots still hold the user's
            // picks; the popup closes only after they return.
            if (TimesChangedEvent != null)
            {
                TimesChangedEvent(this, new EventArgs());
            }

            _popup.IsOpen = false;
        }

        //EventHandler which is called when user has closed selecttiem popup
        private void _timelineSelectTimeUserControl_CloseButtonClickEvent(object sender, EventArgs e)
        {
            // Closing here raises Closed, which updates the shared close time, but no
            // TimesChangedEvent is raised.
            _popup.IsOpen = false;
        }
    }
}
