using System;
using System.Xml;
using VideoOS.Platform.Common;
using VideoOS.RemoteClient.Application.Common.Plugin;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Data.Export;
using VideoOS.Shared.ServerAPI;
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;

namespace VideoOS.RemoteClient.Application.Data.ContentTypes.AudioContentType {
    /// <summary>
    /// ViewItem for displayed audio
    /// </summary>
    public class AudioViewItem : ViewItemBase, IOfflineViewItem {

        #region constructors
        /// <summary>
        /// Constructor
        /// </summary>
        public AudioViewItem() : this(Guid.NewGuid()) { }


        /// <summary>
        /// Audio type.
        /// </summary>
        protected AudioDeviceType _deviceType;

        /// <summary>
        /// Current device id
        /// </summary>
        protected Guid _deviceId = Guid.Empty;

        /// <summary>
        /// Current device name
        /// </summary>
        protected string _deviceName = string.Empty;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="uniqueIdentifier">Current unique identifier.</param>
        public AudioViewItem(Guid uniqueIdentifier) : base(uniqueIdentifier, "Image ViewItem") { }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="viewItemNode">View item XML node.</param>
        public AudioViewItem(XmlNode viewItemNode) : base(viewItemNode) {
            // iteminfo and its devicetype attribute are required; without them this throws
            // NullReferenceException. Enum.Parse throws on an unknown name. deviceid is optional
            // and stays Guid.Empty.
            XmlNode itemInfoNode = viewItemNode.SelectSingleNode("iteminfo");
            _deviceType = (AudioDeviceType)System.Enum.Parse(typeof(AudioDeviceType), itemInfoNode.Attributes["devicetype"].InnerText);
            if (itemInfoNode.Attributes["deviceid"] != null) {
                // The Guid constructor throws FormatException on a malformed id.
                _deviceId = new Guid(itemInfoNode.Attributes["deviceid"].InnerText);
            }
        }

        /// <summary>
        /// Stores ViewItem-specific parameters.
        /// </summary>
        /// <param name="xmlTextWriter">XmlTextWriter used to write items.</param>
        protected override void SerializeViewItem(XmlTextWriter xmlTextWriter) {
            // Saving, offline and export all write the same iteminfo element, so the XML
            // constructor reads all three.
            SerializeViewItemInternal(xmlTextWriter);
        }


        /// <summary>
        /// Audio type.
        /// </summary>
        public AudioDeviceType DeviceType {
            get { return _deviceType; }
            set {
                // There is no equality check, so the event fires even when the value is unchanged.
                _deviceType = value;
                FirePropertyChangedEvent();
            }
        }

        /// <summary>
        /// Does this viewitem support saving with not save information.
        /// </summary>
        protected override bool IsDirtySupported { get { return true; } }

        /// <summary>
        /// Audio device ID.
        /// </summary>
        public Guid DeviceId {
            get {
                return _deviceId;
            }
            set {
                _deviceId = value;
                // Needs a live server configuration. For an unknown id the previous display name
                // is kept.
                Device device = GetServerConfiguration().GetDevice(_deviceId);
                if (device != null) {
                    _displayName = device.Name;
                }

                FirePropertyChangedEvent();
            }
        }
        #endregion

        /// <summary>
        /// Gets a value indicating whether this instance can be exported.
        /// </summary>
        public override bool CanBeExported() {
            // IncludeInExport is always true here, so the result rests on ExportSelectionHelper
            // alone.
            return IncludeInExport && ExportSelectionHelper.ExportIsAllowed(DeviceId);
        }

        private void SerializeViewItemInternal(XmlTextWriter xmlTextWriter) {
            xmlTextWriter.WriteStartElement("iteminfo");
            // deviceid is always written, even when it is Guid.Empty. devicetype is written as the
            // enum name, so renaming a member stops saved views from loading.
            xmlTextWriter.WriteAttributeString("deviceid", _deviceId.ToString());
            xmlTextWriter.WriteAttributeString("devicetype", _deviceType.ToString());
            xmlTextWriter.WriteEndElement();
        }

        private IServerConfiguration GetServerConfiguration() {
            return Application.ControllerManager.ApplicationController.SystemInformation.ServerConfiguration;
        }

        /// <summary>
        /// Enabled export
        /// </summary>
        public bool IncludeInExport => true;

        /// <summary>
        /// The viewitem can use this method to serialize information for the export viewer
        /// </summary>
        /// <param name="xmlTextWriter">connected to the configuration file</param>
        /// <param name="dataDirectory">the data directory</param>
        public void SerializeViewItemOffline(XmlTextWriter xmlTextWriter, string dataDirectory) {
            SerializeViewItemInternal(xmlTextWriter);
        }

        /// <summary>
        /// The viewitem can use this method to serialize information for the export output
        /// </summary>
        /// <param name="xmlTextWriter">connected to the configuration file</param>
        /// <param name="dataDirectory">the data directory</param>
        public void SerializeViewItemExport(XmlTextWriter xmlTextWriter, string dataDirectory) {
            SerializeViewItemInternal(xmlTextWriter);
        }

        /// <summary>
        /// Initialize the viewitem offline environment.
        /// </summary>
        public void InitializeOffline(string dataDirectory) {
        }

        /// <summary>
        /// Audio device typ.
        /// </summary>
        public enum AudioDeviceType {
            /// <summary>
            /// Undefined type
            /// </summary>
            Undefined = 0,
            /// <summary>
            /// Microphone.
            /// </summary>
            Microphone = 1,
            /// <summary>
            /// Speaker.
            /// </summary>
            Speaker = 2
        }
    }
}
