/*
 * Holds one flag for using secondary columns in smart search. It is false from construction until
 * Initialize reads the 'UseSecondaryColumns' child element as a boolean.
 */
using System;
using System.Xml;

using VideoOS.Recorder.PrivateConfigXmlExtensions;

namespace VideoOS.Recorder
{
    /// <summary>
    /// Representation of the 'SmartSearch' node type.
    /// </summary>
    internal sealed class SmartSearchConfig : ISmartSearchConfig
    {
        /// <inheritdoc />
        public bool UseSecondaryColumnsInSearch { get; private set; }

        /// <inheritdoc />
        public SmartSearchConfig()
        {
            UseSecondaryColumnsInSearch = false;
        }

        /// <inheritdoc />
        public void Initialize(XmlElement smartSearchNode)
        {
            if (smartSearchNode == null)
                throw new ArgumentNullException(nameof(smartSearchNode));

            // This replaces the constructor default whenever Initialize runs, so the default
            // applies only to an instance that is never initialized.
            UseSecondaryColumnsInSearch = smartSearchNode.ReadChildElementValueAsBoolean("UseSecondaryColumns");
        }
    }
}
