/*
 * Holds CheckFrequency, which Initialize reads as an integer from the child element spelled
 * 'CheckFrequence'. The property stays 0 until Initialize runs.
 */
using System;
using System.Xml;

using VideoOS.Recorder.PrivateConfigXmlExtensions;

namespace VideoOS.Recorder
{
    /// <summary>
    /// Representation of the 'hardwarecheck' node type.
    /// </summary>
    internal sealed class HardwareCheckConfig : IHardwareCheckConfig
    {
        /// <inheritdoc />
        public int CheckFrequency { get; private set; }

        /// <inheritdoc />
        public void Initialize(XmlElement hardwareCheckNode)
        {
            if (hardwareCheckNode == null)
                throw new ArgumentNullException(nameof(hardwareCheckNode));

            // No bounds are passed, so any integer the reader accepts is stored.
            CheckFrequency = hardwareCheckNode.ReadChildElementValueAsInt32("CheckFrequence");
        }
    }
}
