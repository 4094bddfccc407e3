/*
 * Reads one integer, the hardware check frequency, from the child element 'CheckFrequence' without
 * bounds and exposes it as CheckFrequency, which is zero before Initialize runs.
 */
using System;
using System.Xml;
using VideoOS.Recorder.PrivateConfigXmlExtensions;

namespace VideoOS.Recorder
{
    class HardwareCheckConfig : IHardwareCheckConfig
    {
        #region Implementation of IConfigSection

        /// <exception cref="ArgumentNullException">Thrown when the value of <paramref name="hardwareCheckNode"/> is <see langword="null"/>.</exception>
        public void Initialize(XmlElement hardwareCheckNode)
        {
            if (hardwareCheckNode == null)
            {
                throw new ArgumentNullException(nameof(hardwareCheckNode));
            }

            CheckFrequency = hardwareCheckNode.ReadChildElementValueAsInt32("CheckFrequence");
        }
        #endregion

        #region Implementation of IHardwareCheckConfig
        public int CheckFrequency
        {
            get; private set;
        }
        #endregion
    }
}
