/*
 * Keeps the add-database wizard's window position, size and splitter position as a persisted
 * state. Each setter raises IsDirty only when the new value differs from the stored one. Serialize
 * writes the values as invariant-culture text, with the splitter as an attribute and location and
 * size as nested elements, and Deserialize reads that same layout back. Deserialize assigns the
 * fields directly, so loading a saved state does not mark it dirty.
 */
using System.Globalization;
using System.Windows;
using System.Xml;
using VideoOS.Platform;
using VideoOS.RemoteClient.Application.ClientFilters;
using VideoOS.RemoteClient.UI.Common.WPF.Transitions;

namespace VideoOS.RemoteClient.Application.Data.States
{
    public class AddDatabaseDialogState : StateBase
    {
        /// <summary>
        /// Starts at (-1, -1) and is replaced only by a setter call or by Deserialize.
        /// </summary>
        private Point _wizardLocation = new Point(-1, -1);

        public Point WizardLocation
        {
            get { return _wizardLocation; }
            set
            {
                // Compares the coordinates one by one, so assigning an equal point leaves IsDirty
                // untouched.
                if (_wizardLocation.X != value.X || _wizardLocation.Y != value.Y)
                {
                    _wizardLocation = value;
                    IsDirty = true;
                }
            }
        }

        /// <summary>
        /// Starts at 0 by 0 until a size is assigned or loaded.
        /// </summary>
        private Size _wizardSize = new Size(0, 0);
        public Size WizardSize
        {
            get { return _wizardSize; }
            set
            {
                if (_wizardSize.Width != value.Width || _wizardSize.Height != value.Height)
                {
                    _wizardSize = value;
                    IsDirty = true;
                }

            }
        }

        private double _splitterPosition;
        public double SplitterPosition
        {
            get { return _splitterPosition; }
            set
            {
                if (_splitterPosition != value)
                {
                    _splitterPosition = value;
                    IsDirty = true;
                }
            }
        }

        public AddDatabaseDialogState()
            : base(StateTypes.AddDatabaseDialogState)
        {
        }

        internal override SerializedType SerializedType
        {
            get { return SerializedType.LocalMachineGeneral; }
        }

        /// <summary>
        /// The splitter attribute has to be written first, because an XmlWriter only accepts
        /// attributes on the current element before any child element is started. The invariant
        /// culture keeps the decimal separator the same whatever the machine's locale is, so
        /// Deserialize can parse it back.
        /// </summary>
        public override void Serialize(XmlWriter writer, bool includePropertiesNotPersistedBetweenSessions)
        {           
            writer.WriteAttributeString("splitterPosition", _splitterPosition.ToString(CultureInfo.InvariantCulture));

            writer.WriteStartElement("wizardLocation");
            writer.WriteElementString("left", _wizardLocation.X.ToString(CultureInfo.InvariantCulture));
            writer.WriteElementString("top", _wizardLocation.Y.ToString(CultureInfo.InvariantCulture));
            writer.WriteEndElement();

            writer.WriteStartElement("wizardSize");
            writer.WriteElementString("width", _wizardSize.Width.ToString(CultureInfo.InvariantCulture));
            writer.WriteElementString("height", _wizardSize.Height.ToString(CultureInfo.InvariantCulture));
            writer.WriteEndElement();
        }

        /// <summary>
        /// Expects all four child elements and the splitterPosition attribute to be present, as
        /// Serialize writes them, and parses them with the same invariant culture.
        /// </summary>
        public override void Deserialize(XmlNode xmlNode)
        {           
            _wizardLocation.X = double.Parse(xmlNode.SelectSingleNode("wizardLocation/left").InnerText, CultureInfo.InvariantCulture);
            _wizardLocation.Y = double.Parse(xmlNode.SelectSingleNode("wizardLocation/top").InnerText, CultureInfo.InvariantCulture);

            _wizardSize.Width = double.Parse(xmlNode.SelectSingleNode("wizardSize/width").InnerText, CultureInfo.InvariantCulture);
            _wizardSize.Height = double.Parse(xmlNode.SelectSingleNode("wizardSize/height").InnerText, CultureInfo.InvariantCulture);

            _splitterPosition = double.Parse(xmlNode.Attributes["splitterPosition"].InnerText, CultureInfo.InvariantCulture);
        }

        internal override void LoadOfflineDefaults()
        {           
        }

        /// <summary>
        /// Point and Size are value types, so the clone gets its own copies of the location and
        /// size.
        /// </summary>
        public override object Clone()
        {
            return MemberwiseClone();
        }
    }
}
