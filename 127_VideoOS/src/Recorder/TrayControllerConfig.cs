/*
 * Holds the tray controller port, which Initialize reads as an integer from the 'port' child
 * element with no bounds passed. The public setter lets other code replace it.
 */
using System;
using System.Xml;

using VideoOS.Recorder.PrivateConfigXmlExtensions;

namespace VideoOS.Recorder
{
    /// <summary>
    /// Representation of the 'traycontroller' node type.
    /// </summary>
    internal sealed class TrayControllerConfig : ITrayControllerConfig
    {
        /// <inheritdoc />
        public int Port { get; set; }

        /// <inheritdoc />
        public void Initialize(XmlElement traycontrollerNode)
        {
            if (traycontrollerNode == null)
                throw new ArgumentNullException(nameof(traycontrollerNode));

            Port = traycontrollerNode.ReadChildElementValueAsInt32("port");
        }
    }
}
