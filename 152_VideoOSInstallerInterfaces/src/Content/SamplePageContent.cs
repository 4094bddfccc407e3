using System.Collections.Generic;

namespace VideoOS.Installer.Interfaces.Content
{
    /// <summary>
    /// Represents the content of Sample Installer Page.
    /// </summary>
    public class SamplePageContent
    {
        /// <summary>
        /// Gets the name of the sample.
        /// </summary>
        public string SampleName { get; }

        /// <summary>
        /// Gets or sets the content of the sample text box.
        /// </summary>
        public string SampleTextBox { get; set; }

        /// <summary>
        /// Gets or sets the sample check box value.
        /// </summary>
        public bool SampleCheckBox { get; set; }

        /// <summary>
        /// Performs validation of the content, before wizard continues to the next page. Override in derived classes to add validation logic.
        /// </summary>
        /// <returns>Returns true as default value.</returns>
        public virtual bool Validate()
        {
            // The base accepts any content, so the wizard always continues unless a subclass
            // overrides this.
            return true;
        }

        /// <summary>
        /// Gets or sets the selected combo box item.
        /// </summary>
        public string SelectedComboBoxItem { get; set; }

        /// <summary>
        /// Gets or sets the combo box selectable items.
        /// </summary>
        public IEnumerable<string> ComboBoxSelectableItems { get; set; }

        /// <summary>
        /// Gets the subscription rank. Lower values will be presented first in the installation wizard.
        /// </summary>
        public int Rank { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="SamplePageContent"/> class.
        /// </summary>
        /// <param name="sampleName">Name of the sample.</param>
        /// <param name="sampleTextBox">The sample text box content.</param>
        /// <param name="sampleCheckBox">if set to <c>true</c>, the sample check box is enabled.</param>
        /// <param name="selectedComboBoxItem">The selected combo box item.</param>
        /// <param name="rank">The page rank. Lower values will be presented first in the installation wizard.</param>
        public SamplePageContent(string sampleName, string sampleTextBox, bool sampleCheckBox, string selectedComboBoxItem, int rank)
        {
            // ComboBoxSelectableItems is not set here and stays null until assigned.
            SampleName = sampleName;
            SampleTextBox = sampleTextBox;
            SampleCheckBox = sampleCheckBox;
            SelectedComboBoxItem = selectedComboBoxItem;
            // Rank sets page order only; equal ranks are not separated by this type.
            Rank = rank;
        }
    }
}
