/*
 * Static entry points build a new popup for each request, copy two timeline styles into it,
 * subscribe a static handler and open it in the required mode. One path edits the single timeline
 * time: on OK it stops playback and moves the timeline to the chosen time. The other path edits
 * the selection range, seeded from the default times when selection is disabled and from the
 * current selection otherwise. On OK it writes the range back, enables selection and fits it to
 * the timeline. The handlers reach both controllers through the popup passed as sender, so they
 * need no state of their own.
 */
using VideoOS.UI.Common.WPF.Timeline.Control.Controllers;
using System;
using System.Windows;
namespace VideoOS.UI.Common.WPF.Timeline.Control.UIControls.SelectTimePopup
{
    internal class TimelineSelectTimePopupHelper
    {
        
        /// <summary>
        /// Private and empty, so the class is used only through its static members.
        /// </summary>
        private TimelineSelectTimePopupHelper()
        {

        }

        public static void OpenAndHandleSelectTimelineTime(TimeAndSpanController timeAndSpanController, AppearanceAndBehaviourController appearanceAndBehaviourController, UIElement parent)
        {
            TimelineSelectTimePopup popup = new TimelineSelectTimePopup(timeAndSpanController, appearanceAndBehaviourController, parent);
            // Styles are copied into the control before the popup opens.
            ApplyStyles(popup, appearanceAndBehaviourController.TimelineStyles);

            popup.TimesChangedEvent += selectTimelineTimePopup_TimesChangedEvent;

            popup.OpenSelectTimeMode(timeAndSpanController.TimelineTime);
        }

        public static void OpenAndHandleSelectSelectionTimes(TimeAndSpanController timeAndSpanController, AppearanceAndBehaviourController appearanceAndBehaviourController, UIElement parent)
        {
            DateTime fromTime;
            DateTime centerTime;
            DateTime toTime;
            // When selection is disabled the default times seed the popup; otherwise the current
            // selection does.
            if (timeAndSpanController.SelectionState == SelectionState.Disabled)
            {
                fromTime = timeAndSpanController.DefaultSelectionFromTime;
                centerTime = timeAndSpanController.DefaultSelectionCenterTime;
                toTime = timeAndSpanController.DefaultSelectionToTime;
            }
            else
            {
                fromTime = timeAndSpanController.SelectionFromTime;
                centerTime = timeAndSpanController.SelectionCenterTime;
                toTime = timeAndSpanController.SelectionToTime;
            }
            TimelineSelectTimePopup popup = new TimelineSelectTimePopup(timeAndSpanController, appearanceAndBehaviourController, parent);
            ApplyStyles(popup, appearanceAndBehaviourController.TimelineStyles);

            popup.TimesChangedEvent += selectSelectionTimesPopup_TimesChangedEvent;

            // Only FromCenterTo shows the center slot; any other mode shows only from and to, and
            // the center value read above is not passed on.
            if (timeAndSpanController.SelectionMode == SelectionMode.FromCenterTo)
            {
                popup.OpenSelectFromCenterToTimeMode(fromTime, centerTime, toTime);
            }
            else
            {
                popup.OpenSelectFromToTimeMode(fromTime, toTime);
            }
        }

        //EventHandler which is called when user has changed selected timeline time. 
        private static void selectTimelineTimePopup_TimesChangedEvent(object sender, EventArgs e)
        {
            // The popup raises the event with itself as sender, so the cast yields the popup that
            // was opened.
            TimelineSelectTimePopup popup = (sender as TimelineSelectTimePopup);
            popup.AppearanceAndBehaviourController.PlaybackState = PlaybackState.Stopped;
            popup.TimeAndSpanController.SetTimelineTime(popup.Time, true);
        }


        private static void selectSelectionTimesPopup_TimesChangedEvent(object sender, EventArgs e)
        {
            TimelineSelectTimePopup popup = (sender as TimelineSelectTimePopup);
            TimeAndSpanController timeAndSpanController = popup.TimeAndSpanController;
            AppearanceAndBehaviourController appearanceAndBehaviourController = popup.AppearanceAndBehaviourController;
            // Starting from the current selection lets the center keep its present value in the
            // from/to branch, while from and to are replaced by the popup's values in both
            // branches.
            System.DateTime fromTime = timeAndSpanController.SelectionFromTime;
            System.DateTime centerTime = timeAndSpanController.SelectionCenterTime;
            System.DateTime toTime = timeAndSpanController.SelectionToTime;

            if (timeAndSpanController.SelectionMode == SelectionMode.FromCenterTo)
            {
                fromTime = popup.FromTime;
                centerTime = popup.CenterTime;
                toTime = popup.ToTime;
            }
            else
            {
                fromTime = popup.FromTime;
                toTime = popup.ToTime;
            }

            // After the times are written, selection is switched on, which also covers a popup
            // that was seeded from the defaults, and then the selection is fitted to the timeline
            // spans.
            timeAndSpanController.SetSelectionTimes(fromTime, centerTime, toTime, true, false, false);
            timeAndSpanController.SelectionState = SelectionState.Enabled;
            timeAndSpanController.SelectionFitToTimeline(appearanceAndBehaviourController.TimelineSpans,false,false);
        }

        /// <summary>
        /// Copies each style only when the timeline styles resolve it, so a missing key leaves the
        /// control's own look. Resources.Add throws on a duplicate key; for these two keys, the new
        /// popup created per request means they have not been added before.
        /// </summary>
        private static void ApplyStyles(TimelineSelectTimePopup timelineSelectTimePopup, ITimelineStyles timelineStyles)
        {
            object tmp;
            tmp = timelineStyles.TryFindResource("TimelineCalendarStyle");
            if (tmp != null)
            {
                timelineSelectTimePopup.TimelineSelectTimeUserControl.Resources.Add("TimelineCalendarStyle", tmp);
            }
            tmp = timelineStyles.TryFindResource("TimelineTimePickerStyle");
            if (tmp != null)
            {
                timelineSelectTimePopup.TimelineSelectTimeUserControl.Resources.Add("TimelineTimePickerStyle", tmp);
            }
        }
    }
}
