using System;
using VideoOS.Common.Integration.Rule;

namespace VideoOS.Administration.AddIn
{
    /// <summary>
    /// Used when selecting a Time of Day
    /// </summary>
    public class PickerTimeOfDay : IPicker
    {
        /// <summary>
        /// <see cref="IPicker.GetChoice"/>
        /// </summary>
        public string GetChoice(string selection)
        {
            using (DialogTimeOfDay dlg = new DialogTimeOfDay())
            {
                if (!string.IsNullOrEmpty(selection))
                {
                    // A stored time is only pushed into the dialog when one is present. Otherwise
                    // the dialog keeps its own default.
                    dlg.Time = selection;
                }
                if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    // If the dialog is cancelled, the original selection is returned unchanged.
                    selection = dlg.Time;
                }
            }
            return selection;
        }

        /// <summary>
        /// <see cref="IPicker.GetDisplayString"/>
        /// </summary>
        public string GetDisplayString(string selection)
        {
            if (selection == null)
                throw new ArgumentNullException("selection");

            // Only return time following 24HR format
            string[] splits = selection.Split(new char[] { ':' });
            // Hours and minutes are kept and seconds dropped. "13:45:00" becomes "13:45". Text
            // without a colon throws an index exception.
            return splits[0] + ":" + splits[1];
        }

        /// <summary>
        /// <see cref="IPicker.ValidateSelectionExists"/>
        /// </summary>
        public bool ValidateSelectionExists(string selection)
        {
            return true;
        }
    }
}
