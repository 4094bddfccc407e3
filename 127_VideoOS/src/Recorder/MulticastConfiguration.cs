/*
 * Holds the multicast session linger time, which is 10 seconds from construction. Initialize
 * replaces it with the 'SessionLingerSeconds' attribute.
 */
using System;
using System.Xml;

using VideoOS.Recorder.PrivateConfigXmlExtensions;

namespace VideoOS.Recorder
{
    /// <summary>
    /// Representation of the 'multicast' node type.
    /// </summary>
    internal sealed class MulticastConfiguration : IMulticastConfiguration
    {
        /// <inheritdoc />
        public int SessionLingerSeconds { get; private set; }

        /// <inheritdoc />
        public MulticastConfiguration()
        {
            SessionLingerSeconds = 10;
        }

        /// <inheritdoc />
        public void Initialize(XmlElement multicastNode)
        {
            if (multicastNode == null)
                throw new ArgumentNullException(nameof(multicastNode));

            // This is read as an attribute of the element itself, not a child element, with bounds
            // 0 and int.MaxValue.
            SessionLingerSeconds = multicastNode.ReadAttributeAsInt32("SessionLingerSeconds", 0, int.MaxValue);
        }
    }
}
