/*
 * Holds one setting, the maximum number of simultaneous firmware updates. Initialize reads it as
 * an integer from the 'maximumSimultaneousFirmwareUpdates' child element, with no bounds passed.
 */
using System;
using System.Xml;

using VideoOS.Recorder.PrivateConfigXmlExtensions;

namespace VideoOS.Recorder
{
    /// <summary>
    /// Representation of the 'firmwareupdate' node type.
    /// </summary>
    internal sealed class FirmwareUpdateConfig : IFirmwareUpdateConfig
    {
        /// <inheritdoc />
        public int MaximumSimultaneousFirmwareUpdates { get; private set; }

        /// <inheritdoc />
        public void Initialize(XmlElement firmwareUpdateNode)
        {
            if (firmwareUpdateNode == null)
                throw new ArgumentNullException(nameof(firmwareUpdateNode));

            MaximumSimultaneousFirmwareUpdates = firmwareUpdateNode.ReadChildElementValueAsInt32("maximumSimultaneousFirmwareUpdates");
        }
    }
}
