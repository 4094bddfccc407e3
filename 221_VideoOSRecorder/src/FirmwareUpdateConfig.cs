/*
 * Reads the number of firmware updates allowed to run at once from the
 * 'maximumSimultaneousFirmwareUpdates' child element, using the helper overload that takes no
 * bounds.
 */
using System;
using System.Xml;
using VideoOS.Recorder.PrivateConfigXmlExtensions;

namespace VideoOS.Recorder
{
    class FirmwareUpdateConfig : IFirmwareUpdateConfig
    {
        #region IConfigSection Members

        /// <exception cref="ArgumentNullException">Thrown when the value of <paramref name="firmwareUpdateNode"/> is <see langword="null"/>.</exception>
        public void Initialize(XmlElement firmwareUpdateNode)
        {
            if (firmwareUpdateNode == null)
            {
                throw new ArgumentNullException(nameof(firmwareUpdateNode));
            }
            
            MaximumSimultaneousFirmwareUpdates = firmwareUpdateNode.ReadChildElementValueAsInt32("maximumSimultaneousFirmwareUpdates");
        }

        #endregion

        #region IFirmwareUpdateConfig Members

        public int MaximumSimultaneousFirmwareUpdates
        {
            get; private set;
        }

        #endregion
    }
}
