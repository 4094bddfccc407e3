/*
 * Placeholder picker: choosing shows a warning and clears the selection, the display text is empty
 * and validation always passes.
 */
using VideoOS.Common.Controls;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Rule;

namespace VideoOS.Administration.AddIn
{
    public class PickerNothing : IPicker
    {
        public string GetChoice(string selection)
        {
            Utils.ShowMessageAsWarning(OemResources.Instance.Manager.ApplicationName,
                "The selected picker type is not implemented yet.", null);

            // Returning an empty string replaces whatever selection was passed in.
            return string.Empty;
        }

        public string GetDisplayString(string selection)
        {
            return string.Empty;
        }

        public bool ValidateSelectionExists(string selection)
        {
            return true;
        }
    }
}
