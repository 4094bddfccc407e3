/*
 * Holds one switch, whether search uses secondary columns. It is false from the constructor until
 * Initialize reads the 'UseSecondaryColumns' child element.
 */
using System;
using System.Xml;
using VideoOS.Recorder.PrivateConfigXmlExtensions;

namespace VideoOS.Recorder
{
    class SmartSearchConfig : ISmartSearchConfig
    {
        #region Implementation of IConfigSection
        /// <exception cref="ArgumentNullException">Thrown when the value of <paramref name="smartSearchNode"/> is <see langword="null"/>.</exception>
        public void Initialize(XmlElement smartSearchNode)
        {
            if (smartSearchNode == null)
            {
                throw new ArgumentNullException(nameof(smartSearchNode));
            }

            // The XML element name differs from the property name: 'UseSecondaryColumns' sets
            // UseSecondaryColumnsInSearch.
            UseSecondaryColumnsInSearch = smartSearchNode.ReadChildElementValueAsBoolean("UseSecondaryColumns");
        }
        #endregion

        #region Implementation of ISmartSearchConfig
        public bool UseSecondaryColumnsInSearch
        {
            get; private set;
        }
        #endregion

        #region Constructors and destructor
        public SmartSearchConfig()
        {
            UseSecondaryColumnsInSearch = false;
        }
        #endregion
    }
}
