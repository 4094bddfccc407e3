using System.Globalization;
using VideoOS.Common.Integration.Rule;

namespace VideoOS.Administration.AddIn
{
    /// <summary>
    /// PickerBookmark.
    /// </summary>
    public class PickerBookmark : VideoOS.Common.Integration.Rule.IPicker
    {
        /// <summary>
        /// Starts the process of configuring and returning a selected entity.
        /// </summary>
        /// <param name="selection">In, The initial/current configuration data for the element.
        /// Out, The new selection after user changes.</param>
        /// <returns>The display string.</returns>
        public string GetChoice(string selection)
        {
            // The dialog is disposed on every path; a cancelled dialog leaves selection unchanged
            // and it is returned as given.
            using (DialogBookmark dlg = new DialogBookmark())
            {
                Common.Integration.Settings savedData;

                // Set current settings
                if (!string.IsNullOrEmpty(selection))
                {
                    // An empty selection skips loading, so the dialog keeps its designer defaults
                    // of 10 seconds before and 30 after.
                    savedData = new Common.Integration.Settings(selection);
                    // Stored text keeps aliases in invariant form; they are shown in the current
                    // UI culture here and converted back on save, so a rule keeps working when the
                    // console language changes.
                    dlg.Header = Common.Integration.BookmarkEntryAlias.ConvertToCurrentUICulture(savedData.Get("Header"));
                    dlg.Description = Common.Integration.BookmarkEntryAlias.ConvertToCurrentUICulture(savedData.Get("Description"));
                    // Numbers are stored and parsed with the invariant culture so a saved rule
                    // reads the same under any regional setting.
                    dlg.TimeBeforeSec = System.Convert.ToInt32(savedData.Get("TimeBefore"), CultureInfo.InvariantCulture);
                    dlg.TimeAfterSec = System.Convert.ToInt32(savedData.Get("TimeAfter"), CultureInfo.InvariantCulture);
                }

                // Display UI
                if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    // A fresh Settings object is built on OK, so only these four keys are written.
                    savedData = new Common.Integration.Settings();
                    savedData.Set("Header", Common.Integration.BookmarkEntryAlias.ConvertToInvariantCulture(dlg.Header));
                    savedData.Set("Description", Common.Integration.BookmarkEntryAlias.ConvertToInvariantCulture(dlg.Description));
                    savedData.Set("TimeBefore", dlg.TimeBeforeSec.ToString(CultureInfo.InvariantCulture));
                    savedData.Set("TimeAfter", dlg.TimeAfterSec.ToString(CultureInfo.InvariantCulture));
                    selection = savedData.SaveAsXml();
                }
            }

            return selection;
        }

        /// <summary>
        /// Text to display on screen and in the RuleEditor.
        /// </summary>
        /// <param name="selection">The selection to display.</param>
        /// <returns>The display string.</returns>
        public string GetDisplayString(string selection)
        {
            // The display string is the headline alone, converted to the current UI culture like
            // in the dialog.
            var settings = new Common.Integration.Settings(selection);
            var result = Common.Integration.BookmarkEntryAlias.ConvertToCurrentUICulture(settings.Get("Header"));
            return result;
        }

        /// <summary>
        /// Validate the selection.
        /// </summary>
        /// <param name="selection">The selection to validate.</param>
        /// <returns>True is selection validated.</returns>
        public bool ValidateSelectionExists(string selection)
        {
            return true;
        }
    }
}
