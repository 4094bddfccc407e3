/*
 * Reads the tray controller port and shifts it for every recorder instance except instance 0, so
 * each instance gets its own port from one configured value.
 */
using System;
using System.Xml;
using VideoOS.Recorder.PrivateConfigXmlExtensions;

namespace VideoOS.Recorder
{
    class TrayControllerConfig : ITrayControllerConfig
    {
        #region Implementation of IConfigSection
        /// <exception cref="ArgumentNullException">Thrown when the value of <paramref name="traycontrollerNode"/> is <see langword="null"/>.</exception>
        public void Initialize(XmlElement traycontrollerNode)
        {
            if (traycontrollerNode == null)
            {
                throw new ArgumentNullException(nameof(traycontrollerNode));
            }
            Port = traycontrollerNode.ReadChildElementValueAsInt32("port");
            if (RecorderProcessParameters.Instance.InstanceId > 0)
            {
                // Instance 0 keeps the configured port, and any other instance adds its id plus 1.
                // With port 9000, instance 1 gets 9002 and instance 2 gets 9003.
                Port += (RecorderProcessParameters.Instance.InstanceId + 1);
            }
        }
        #endregion

        #region Implementation of ITrayControllerConfig
        public int Port
        {
            get; set;
        }
        #endregion
    }
}
