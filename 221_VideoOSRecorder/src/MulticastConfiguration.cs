using System;
using System.Xml;
using VideoOS.Recorder.PrivateConfigXmlExtensions;

namespace VideoOS.Recorder
{
    /// <summary>
    /// Provides access to general multicast configuration.
    /// </summary>
    class MulticastConfiguration : IMulticastConfiguration
    {
        #region Implementation of IConfigSection
        /// <exception cref="ArgumentNullException">Thrown when the value of <paramref name="multicastNode"/> is <see langword="null"/>.</exception>
        public void Initialize(XmlElement multicastNode)
        {
            if (multicastNode == null)
            {
                throw new ArgumentNullException(nameof(multicastNode));
            }

            // Only a lower bound of 0 applies here, with no practical upper limit.
            SessionLingerSeconds = multicastNode.ReadAttributeAsInt32("SessionLingerSeconds", 0, int.MaxValue);
        }
        #endregion

        #region Implementation of IMulticastConfiguration
        public int SessionLingerSeconds
        {
            get; private set;
        }
        #endregion

        #region Constructors and destructor
        public MulticastConfiguration()
        {
            // Use 10 seconds as default value.
            SessionLingerSeconds = 10;
        }
        #endregion
    }
}
