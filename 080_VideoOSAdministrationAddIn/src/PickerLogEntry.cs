/*
 * Edits free log text for a rule. The stored text uses LogEntryAlias's invariant-culture form,
 * while the dialog and the display string show the current-UI-culture form.
 */
using System.Windows.Forms;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Rule;

namespace VideoOS.Administration.AddIn
{
    public class PickerLogEntry : IPicker
    {
        #region IPicker Members

        public string GetChoice(string selection)
        {
            using (DialogLogEntry dialogLogEntry = new DialogLogEntry())
            {
                if (!string.IsNullOrEmpty(selection))
                {
                    dialogLogEntry.LogText = LogEntryAlias.ConvertToCurrentUICulture(selection);
                }

                if (dialogLogEntry.ShowDialog() == DialogResult.OK)
                {
                    // Whitespace is trimmed before converting back; Cancel leaves the selection
                    // unchanged.
                    selection = LogEntryAlias.ConvertToInvariantCulture(dialogLogEntry.LogText.Trim());
                }
            }

            return selection;
        }

        public string GetDisplayString(string selection)
        {
            return LogEntryAlias.ConvertToCurrentUICulture(selection);
        }

        public bool ValidateSelectionExists(string selection)
        {
            // Free text has nothing to look up, so it always validates.
            return true;
        }

        #endregion
    }
}
