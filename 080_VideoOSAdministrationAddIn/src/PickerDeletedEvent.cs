using VideoOS.Common.Controls;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Rule;

namespace VideoOS.Administration.AddIn
{
    /// <summary>
    /// Standard Picker for events incompatible with a changed event source type.
    /// Never accept invalid event usage, but warn the user.
    /// </summary>
    public class PickerDeletedEvent : IPicker
    {

        public PickerDeletedEvent()
        {
        }

        /// <summary>
        /// A string showing the current selection. Overload to show meaningful string for *your* data type.
        /// </summary>
        /// <param name="selection"></param>
        /// <returns></returns>
        public string GetDisplayString(string selection)
        {
            // The text is fixed whatever the selection is, marking the event as no longer
            // applicable.
            return Properties.Pickers.DeviceEventDependentDeletedEventDisplayString;
        }


        /// <summary>
        /// Called when the pickerbutton is clicked. Use a Dialog for editing the choice.
        /// </summary>
        /// <param name="selection"></param>
        /// <returns>Some string. null if nothing to change</returns>
        public string GetChoice(string selection)
        {
            // Only a warning is shown. The selection comes back unchanged, so this picker never
            // edits it.
            Utils.ShowMessageOKButton(OemResources.Instance.Manager.ApplicationName, Properties.Pickers.DeviceEventDependentDeletedEvent, null);
            return selection;
        }


        /// <summary>
        /// Validation of selection. A clickable link will be displayed if false.
        /// Prerequisite for calling this method is that the current ShowSelectionString
        /// does not return an empty string.
        /// </summary>
        /// <param name="selection"></param>
        public bool ValidateSelectionExists(string selection)
        {
            // This picker represents an obsolete configuration. Never valid.
            return false;
        }

    }
}
