using System;
using System.Windows.Forms;
using VideoOS.Common.Integration.Rule;

namespace VideoOS.Administration.AddIn
{
    /// <summary>
    /// Standard Picker for Days of week.
    /// </summary>
    public class PickerDaysOfWeek : IPicker
    {
        /// <summary>
        /// A string showing the current selection. Overload to show meaningful string for *your* data type.
        /// </summary>
        /// <param name="selection">Days of week to display</param>
        /// <returns>Return a meaningful string that represents the selection</returns>
        public string GetDisplayString(string selection)
        {
            if (selection == null)
                throw new ArgumentNullException(nameof(selection));

            string s = "";
            // The dialog is created only to translate day names, and it is disposed afterwards.
            using (DialogDaysOfWeek d = new DialogDaysOfWeek())
            {
                // The selection is comma-separated and its parts are not trimmed. For example
                // "Monday,Friday" becomes the two translated names joined by ", ".
                foreach (string day in selection.Split(new[] { ',' }))
                {
                    string str = d.GetDayTranslated(day);
                    // A translation that comes back empty leaves s empty, so the next day starts
                    // the string without a leading separator.
                    if (string.IsNullOrEmpty(s))
                        s = str;
                    else
                        s += ", " + str;
                }
            }
            return s;
        }

        /// <summary>
        /// Called when the pickerbutton is clicked. Use a Dialog for editing the choice.
        /// </summary>
        /// <param name="selection"></param>
        /// <returns>Some string. null if nothing to change</returns>
        public string GetChoice(string selection)
        {
            using (DialogDaysOfWeek d = new DialogDaysOfWeek())
            {
                // A null or empty selection leaves the dialog at its defaults.
                if (!string.IsNullOrEmpty(selection))
                    d.SelectedDays = selection;
                if (d.ShowDialog() == DialogResult.OK)
                {
                    selection = d.SelectedDays;
                }
            }
            // On cancel the input comes back unchanged, including null.
            return selection;
        }

        /// <summary>
        /// Validation of selection. A clickable link will be displayed if false.
        /// Prerequisite for calling this method is that the current ShowSelectionString
        /// does not return an empty string.
        /// </summary>
        /// <param name="selection"></param>
        /// <returns>True = Valid, False = Invalid</returns>
        public bool ValidateSelectionExists(string selection)
        {
            // Any selection is accepted, so no warning link is ever shown.
            return true;
        }
    }
}
