/*
 * Reads the enabled flag and certificateHash attribute from a certificate XML element; a null
 * element throws ArgumentNullException, and both values stay at their defaults until Initialize
 * runs.
 */
using System;
using System.Xml;
using VideoOS.Recorder.PrivateConfigXmlExtensions;

namespace VideoOS.Recorder
{
    internal sealed class CertificateConfig : ICertificateConfig
    {
        public bool Enabled { get; private set; }

        public string HashString { get; private set; }
        public void Initialize(XmlElement certificateElement)
        {
            if (certificateElement is null)
            {
                throw new ArgumentNullException("certificateElement");
            }

            Enabled = certificateElement.ReadAttributeAsBoolean("enabled");
            HashString = certificateElement.ReadAttributeAsString("certificateHash");
        }
    }
}
