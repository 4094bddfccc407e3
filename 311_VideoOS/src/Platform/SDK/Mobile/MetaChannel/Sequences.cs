/*
 * Wraps a list of Sequence objects so that XmlSerializer writes each one as a repeated "Sequence"
 * element directly under the parent, with no extra list element.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace VideoOS.Platform.SDK.Mobile.MetaChannel
{
    /// <summary>
    /// A list of sequences.
    /// </summary>
    public class Sequences
    {
        #region Public Constants

        /// <summary>
        /// Names each item element, not the list.
        /// </summary>
        public const string SequencesName = "Sequence";

        #endregion

        [XmlElement(ElementName = SequencesName)]
        public List<Sequence> SequenceList { get; set; }

        public Sequences()
        {
            InternalInit();
        }

        private void InternalInit()
        {
            // The list is never null after construction, so callers can add to it without
            // checking.
            SequenceList = new List<Sequence>();
        }
    }
}
