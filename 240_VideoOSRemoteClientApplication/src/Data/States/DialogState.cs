/*
 * Keeps one window size for a dialog, written as a windowSize element with width and height
 * children and read back from the same XPath paths, both in invariant culture.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Xml;
using System.Xml.XPath;

namespace VideoOS.RemoteClient.Application.Data.States
{
    public class DialogState : StateBase
    {
        /// <summary>
        /// Compares both dimensions and sets IsDirty only on a real change, so reassigning the
        /// current size leaves the state unchanged.
        /// </summary>
        public Size WindowSize
        {
            get
            {
                return _windowSize;
            }
            set
            {
                if (_windowSize.Width != value.Width || _windowSize.Height != value.Height)
                {
                    _windowSize = value;
                    IsDirty = true;
                }
            }
        }

        internal override SerializedType SerializedType => SerializedType.LocalMachineGeneral;

		public DialogState(StateTypes stateType) : base(stateType)
        {

        }

        public override void Serialize(XmlWriter writer, bool includePropertiesNotPersistedBetweenSessions)
        {
            writer.WriteStartElement("windowSize");
            writer.WriteElementString("width", _windowSize.Width.ToString(CultureInfo.InvariantCulture));
            writer.WriteElementString("height", _windowSize.Height.ToString(CultureInfo.InvariantCulture));
            writer.WriteEndElement();
        }

        /// <summary>
        /// Writes the backing field directly, so IsDirty is not touched; a stored "1024.5" becomes
        /// 1024.5 whatever the machine's locale.
        /// </summary>
        public override void Deserialize(XmlNode xmlNode)
        {
            _windowSize.Width = Double.Parse(xmlNode.SelectSingleNode("windowSize/width").InnerText, CultureInfo.InvariantCulture);
            _windowSize.Height = Double.Parse(xmlNode.SelectSingleNode("windowSize/height").InnerText, CultureInfo.InvariantCulture);
        }

        internal override void LoadOfflineDefaults()
        {
        }

        public override object Clone()
        {
            return (MemberwiseClone());
        }
        /// <summary>
        /// Starts at 0 by 0 until WindowSize is set or Deserialize runs.
        /// </summary>
        private Size _windowSize = new Size(0, 0);
    }
}
