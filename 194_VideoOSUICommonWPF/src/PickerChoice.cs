using System;
using VideoOS.Platform;

namespace VideoOS.UI.Common.WPF
{
    /// <summary>
    /// Choice picked from the FQID selection dialog
    /// </summary>
    public class PickerChoice : IPickerChoice
    {
        /// <summary>
        /// Empty constructor for serialisation
        /// </summary>
        public PickerChoice()
        {
            // Both strings start empty rather than null so a new, unpicked choice can be displayed
            // and serialised without null checks.
            ChoiceXml = string.Empty;
            DisplayString = string.Empty;
        }
      
        /// <summary>
        /// Gets or sets choice as XML
        /// </summary>
        public string ChoiceXml { get; set; }

        /// <summary>
        /// Gets or sets display string
        /// </summary>
        /// <value>The display string.</value>
        public string DisplayString { get; set; }

        /// <summary>
        /// Gets or sets the Selection Type. 
        /// </summary>
        /// <value>The selection type.</value>
        public Guid SelectionType { get; set; }
    }
}
