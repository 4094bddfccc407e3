using System;
using System.Windows.Forms;
using VideoOS.Common.Integration.Rule;

namespace VideoOS.Administration.AddIn
{
    /// <summary>
    /// PickerCurrentAndLayout - decide on current or specific layout
    /// based on the DialogCurrentAndLayout dialog box.
    /// </summary>
    public class PickerCurrentAndLayout :
        IPicker
    {
        /// <summary>
        /// UseCurrentLayout is a sentinel GUID string that means the current layout. Every other
        /// selection is handled by the layout picker.
        /// </summary>
        static PickerCurrentAndLayout()
        {
            Guid guid = Guid.Empty;
            UseCurrentLayout = guid.ToString();
        }
        IPicker pickerLayout;

        /// <summary>
        /// Constructor for the PickerCurrentAndLayout.
        /// </summary>
        /// <example> optionsFeaturePickLayout.Picker = new VideoOS.Administration.AddIn.PickerCurrentAndLayout();</example>
        public PickerCurrentAndLayout()
        {
            pickerLayout = new PickerLayout();
        }

        /// <summary>
        /// Bring on this in the interface along with the GetDisplayString.
        /// I still find it more tidy to have the choice, because I want a standardized
        /// way of calling the pickers - so I do not want to needlessly combine multiple
        /// activities in the same method call.
        /// </summary>
        /// <param name="selection">The selection.</param>
        /// <returns></returns>
        public string GetChoice(string selection)
        {
            using (DialogCurrentAndLayout dialog = new DialogCurrentAndLayout())
            {
                // With no prior selection, the dialog keeps its own default choice.
                if (!string.IsNullOrEmpty(selection))
                {
                    if (selection == UseCurrentLayout)
                        dialog.Choice = DialogCurrentAndLayout.DialogChoice.CurrentLayout;
                    else
                        dialog.Choice = DialogCurrentAndLayout.DialogChoice.SelectLayout;
                }
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    switch (dialog.Choice)
                    {
                        case DialogCurrentAndLayout.DialogChoice.CurrentLayout:
                            selection = UseCurrentLayout;
                            break;
                        case DialogCurrentAndLayout.DialogChoice.SelectLayout:
                            // Only the specific-layout choice opens the layout picker. That picker
                            // receives the previous selection, and its result replaces it.
                            selection = pickerLayout.GetChoice(selection);
                            break;
                        // Any other choice keeps the selection as it is.
                        default:
                            break;
                    }
                }
            }

            // Cancel returns the incoming selection unchanged.
            return selection;
        }

        /// <summary>
        /// Gets the display string.
        /// </summary>
        /// <param name="selection">The selection.</param>
        /// <returns></returns>
        public string GetDisplayString(string selection)
        {
            string display = "";

            if (selection == UseCurrentLayout)
                display = Properties.Pickers.CurrentSelection;
            else
                display = pickerLayout.GetDisplayString(selection);

            return display;
        }

        //Check the existence of the layout
        /// <summary>
        /// Validates the selection exists.
        /// </summary>
        /// <param name="selection">The selection.</param>
        /// <returns></returns>
        public bool ValidateSelectionExists(string selection)
        {
            bool ok = true;
            // The sentinel always counts as existing; only specific layouts are checked.
            if (selection != UseCurrentLayout)
                ok = pickerLayout.ValidateSelectionExists(selection);

            return ok;
        }
        /// <summary>
        /// Set in the static constructor. It must never equal a real layout ID, or that layout
        /// would read as the current one.
        /// </summary>
        private static string UseCurrentLayout;
    }
}
