/*
 * Picker for a group that offers exactly one source. GetChoice ignores the current selection,
 * tells the user that only displayText can be chosen and returns an XML source list holding just
 * onlyChoice. The display text and validation also ignore the selection.
 */
using System.Globalization;
using VideoOS.Common.Controls;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Rule;

namespace VideoOS.Administration.AddIn
{
    public class PickerOneChoiceOnly : IPicker
    {
        private string onlyChoice;
        private string displayText;

        /// <summary>
        /// A picker with only one possible choice (used for groups without separator).
        /// </summary>
        public PickerOneChoiceOnly(string onlyChoice, string displayText)
        {
            this.onlyChoice = onlyChoice;
            this.displayText = displayText;
        }

        #region IPicker Members

        public string GetChoice(string selection)
        {
            Utils.ShowMessageOKButton(OemResources.Instance.Manager.ApplicationName,
                string.Format(CultureInfo.CurrentCulture, VideoOS.Administration.AddIn.Properties.Pickers.OnlyOneChoice, displayText), null);

            // The list has onlyChoice as its single source and an empty group list, built through
            // the same RuleXmlHelper used for device selections.
            return RuleXmlHelper.SourceListToXml(new SourcesHelper(new string[] { onlyChoice }, new string[0]));
        }

        public string GetDisplayString(string selection)
        {
            // The display text is fixed, whatever selection is passed in.
            return displayText;
        }

        public bool ValidateSelectionExists(string selection)
        {
            // The single choice always counts as valid.
            return true;
        }

        #endregion
    }
}
