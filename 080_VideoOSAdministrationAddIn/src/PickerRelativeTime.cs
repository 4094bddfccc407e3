using System;
using System.Globalization;
using System.Windows.Forms;
using VideoOS.Administration.AddIn.Properties;
using VideoOS.Common.Integration.Rule;

namespace VideoOS.Administration.AddIn
{
    /// <summary>
    /// Picker for selecting relative time period
    /// </summary>
    public class PickerRelativeTime :  IPicker 
    {
        int minSeconds;  // From picker settings in Xml
        int maxSeconds;  // From picker settings in Xml

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="minSeconds">minSeconds setting from the picker element in the xml rule definition file</param>
        /// <param name="maxSeconds">maxSeconds setting from the picker element in the xml rule definition file</param>
        public PickerRelativeTime(int minSeconds, int maxSeconds) {
            this.minSeconds = minSeconds;
            this.maxSeconds = maxSeconds;
        }

        #region IPicker Members

        /// <summary>
        /// Show a selection dialog, using selection as last selection
        /// </summary>
        /// <param name="selection">previous selection, could be empty if none selected or if previous selection was deleted</param>
        /// <returns>New selection, original string if user cancelled, empty if no selection</returns>
        public string GetChoice(string selection) {

            using (DialogRelativeTime dialog = new DialogRelativeTime())
            {

                dialog.MinSeconds = minSeconds;
                dialog.MaxSeconds = maxSeconds;

                int seconds;
                // An empty or unparsable selection starts the dialog at minSeconds.
                if (int.TryParse(selection, NumberStyles.Integer, CultureInfo.InvariantCulture, out seconds))
                {
                    dialog.SelectedSeconds = seconds;
                }
                else
                {
                    dialog.SelectedSeconds = minSeconds;
                }

                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    // Stored as an invariant-culture integer count of seconds, where negative
                    // means before and positive means after.
                    selection = Convert.ToString(dialog.SelectedSeconds, CultureInfo.InvariantCulture);
                }
            }
            return selection;
        }

        /// <summary>
        /// gets a display string for the given selection
        /// </summary>
        /// <param name="selection">The string returned by GetChoice</param>
        /// <returns>The display string</returns>
        public string GetDisplayString(string selection) {
            // Parses with the invariant culture to match GetChoice. A null string converts to 0
            // and shows the "now" text.
            int seconds = string.IsNullOrEmpty(selection) ? 0 : Convert.ToInt32(selection, CultureInfo.InvariantCulture);
            string result = Pickers.TimeNow;

            int unitValue;

            // Zero keeps the TimeNow text.
            if (seconds > 0)
            {
                // Uses the largest unit that divides exactly: 7200 gives 2 hours, 5400 gives 90
                // minutes, and 90 gives 90 seconds.
                if (seconds % 3600 == 0)
                {
                    unitValue = seconds / 3600;
                    if (unitValue == 1)
                    {
                        result = Pickers.TimeAfterOneHour;
                    }
                    else
                    {
                        result = string.Format(CultureInfo.CurrentCulture, Pickers.TimeAfterHours, unitValue);
                    }
                }
                else if (seconds % 60 == 0)
                {
                    unitValue = seconds / 60;
                    if (unitValue == 1)
                    {
                        result = Pickers.TimeAfterOneMinute;
                    }
                    else
                    {
                        result = string.Format(CultureInfo.CurrentCulture, Pickers.TimeAfterMinutes, unitValue);
                    }
                }
                else
                {
                    unitValue = seconds;
                    if (unitValue == 1)
                    {
                        result = Pickers.TimeAfterOneSecond;
                    }
                    else
                    {
                        result = string.Format(CultureInfo.CurrentCulture, Pickers.TimeAfterSeconds, unitValue);
                    }
                }
            }
            else if (seconds < 0)
            {
                // Negative values mirror the positive branch with the Before texts, e.g. -60 gives
                // one minute before.
                seconds *= -1;
                if (seconds % 3600 == 0)
                {
                    unitValue = seconds / 3600;
                    if (unitValue == 1)
                    {
                        result = Pickers.TimeBeforeOneHour;
                    }
                    else
                    {
                        result = string.Format(CultureInfo.CurrentCulture, Pickers.TimeBeforeHours, unitValue);
                    }
                }
                else if (seconds % 60 == 0)
                {
                    unitValue = seconds / 60;
                    if (unitValue == 1)
                    {
                        result = Pickers.TimeBeforeOneMinute;
                    }
                    else
                    {
                        result = string.Format(CultureInfo.CurrentCulture, Pickers.TimeBeforeMinutes, unitValue);
                    }
                }
                else
                {
                    unitValue = seconds;
                    if (unitValue == 1)
                    {
                        result = Pickers.TimeBeforeOneSecond;
                    }
                    else
                    {
                        result = string.Format(CultureInfo.CurrentCulture, Pickers.TimeBeforeSeconds, unitValue);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Validate that the string returned by GetChoice does in fact specify an existing selection, i.e. that it is not obsolete.
        /// </summary>
        /// <param name="selection">The string returned by GetChoice</param>
        /// <returns></returns>
        public bool ValidateSelectionExists(string selection) {
            return true;    // not applicable
        }

        #endregion
    }
}
