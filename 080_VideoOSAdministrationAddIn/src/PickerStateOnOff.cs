/*
 * Lets the user choose an on/off state in a dialog and stores it as the constant string "On" or
 * "Off". GetDisplayString turns that string into a localized activated or deactivated label, and
 * every selection counts as existing.
 */
using VideoOS.Administration.AddIn.Properties;
using VideoOS.Common.Integration.Rule;

using System.Windows.Forms;
using VideoOS.Administration.Client;

namespace VideoOS.Administration.AddIn
{
    /// <summary>
    /// Used when selecting an on/off state
    /// </summary>
    public class PickerStateOnOff : IPicker
    {
        /// <summary>
        /// <see cref="IPicker.GetChoice"/>
        /// </summary>
        public string GetChoice(string selection)
        {
            using (DialogStateOnOff dlg = new DialogStateOnOff())
            {
                // With no prior selection, the dialog opens in the active state.
                dlg.Active = true;
                if (!string.IsNullOrEmpty(selection))
                {
                    // Any non-empty value other than exactly "On" opens as inactive; for example
                    // "on" or "Off" both give inactive, because the comparison is ordinal and
                    // case-sensitive.
                    dlg.Active = selection == ActiveText;
                }
                // On cancel the incoming selection is returned unchanged, even if it is empty.
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    if (dlg.Active)
                    {
                        selection = ActiveText;
                    }
                    else
                    {
                        selection = InactiveText;
                    }
                }
            }
            return selection;
        }
        /// <summary>
        /// Text displayed when active
        /// </summary>
        public const string ActiveText = "On";
        /// <summary>
        /// Text displayed when in-active
        /// </summary>
        public const string InactiveText = "Off";

        /// <summary>
        /// <see cref="IPicker.GetDisplayString"/>
        /// </summary>
        public string GetDisplayString(string selection)
        {
            var str = "";

            if (selection == ActiveText)
            {
                str = Pickers.OutputActivated;
            }
            else
            {
                // Anything not exactly "On", including null or empty, is shown as deactivated.
                str = Pickers.OutputDeactivated;
            }
            return str;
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
