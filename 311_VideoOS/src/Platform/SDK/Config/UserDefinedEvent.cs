using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Xml;
using VideoOS.Common.Proxy.Server.WCF.Net;
using VideoOS.Platform.SDK.Interface;
using VideoOS.Utilities.Xml;
#pragma warning disable 1591

namespace VideoOS.Platform.SDK.Config
{
    /// <summary>
    /// A manually triggered event type presented as a device, optionally linked to one camera.
    /// </summary>
    class UserDefinedEvent : IDevice
    {
        private ISystemInfo _systemInfo;
        private IEventTypeInfo _eventTypeInfo;
        private string _eventType;
        private Guid _cameraGuid;
        private bool _isCameraEvent;

        internal UserDefinedEvent(ISystemInfo systemInfo, IRecorder recorder, IEventTypeInfo eventTypeInfo)
        {
            _systemInfo = systemInfo;
            _eventTypeInfo = eventTypeInfo;
            Guid = _eventTypeInfo.EventTypeId;
            Name = _eventTypeInfo.Name;
            // Every instance created here is of type "Manual"; the collection filters on this
            // value.
            _eventType = "Manual";
            _cameraGuid = Guid.Empty;
            _isCameraEvent = false;
            this.Recorder = recorder;
        }

        #region IDevice Members

        public string Name { get; set; }

        public Guid Guid { get; set; }

        public IRecorder Recorder { get; set; }

        public string DBExportName
        {
            get { return null; }
        }

        public PositioningInformation PositioningInformation
        {
            get { return null; }
        }

        public bool Disabled { get; set; }

        #endregion

        public string FullName
        {
            get
            {
                // Prefixes the camera name only when a camera event points at a known camera;
                // otherwise returns the plain name.
                if (_isCameraEvent && _systemInfo.Cameras.ContainsKey(_cameraGuid))
                {
                    ICamera cameraInfo = _systemInfo.Cameras[_cameraGuid];
                    if (cameraInfo != null)
                        return cameraInfo.Name + "." + Name;
                }
                return Name;
            }
        }

        /// <summary>
        /// Whether the event belongs to a camera (its FullName then carries the camera name).
        /// </summary>
        public bool IsCameraEvent => _isCameraEvent;

        public string EventType
        {
            get
            {
                return _eventType;
            }
        }

        /// <summary>
        /// Trigger an event on an event server. Then the event will be posted on this machine too.
        /// </summary>
        public void Trigger()
        {
            // Failures are written to trace and swallowed, so callers get no indication whether
            // the trigger reached the server.
            try
            {
                _systemInfo.LoginServer.EventTrigger(Guid);
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.GetType() + ": " + ex.Message + "\n" + ex.StackTrace);
            }
        }

        /// <summary>
        /// Trigger an event on an event server.
        /// Then the event will be posted on this machine too.
        /// This method allow the caller to specify a <code>Camera</code> which this event will be related to.
        /// The <code>Camera</code> object is the <b>source</b> for this event.
        /// </summary>
        /// <param name="camera"></param>
        public void Trigger(ICamera camera)
        {
            // Camera Id is passed as is and upper-cased later, like the Guid overloads.
            Trigger(new string[] { camera.Id }, null);
        }

        /// <summary>
        /// Trigger an event on an event server.
        /// Then the event will be posted on this machine too.
        /// This method allow the caller to specify a <code>Camera Guid</code> which this event will be related to.
        /// The <code>Camera Guid</code> object is the <b>source</b> for this event.
        /// </summary>
        /// <param name="cameraId"></param>
        public void Trigger(Guid cameraId)
        {
            Trigger(new string[] { cameraId.ToString() }, null);
        }

        /// <summary>
        /// Trigger an event on an event server.
        /// Then the event will be posted on this machine too.
        /// This method allow the caller to specify a <code>List</code> of <code>Camera Guids</code> which this event will be related to.
        /// The <code>List</code> of <code>Camera Guids</code> are the <b>sources</b> for this event.
        /// </summary>
        /// <param name="cameraIdList"></param>
        public void Trigger(List<Guid> cameraIdList)
        {
            string[] cameraIds = new string[cameraIdList.Count];
            for (int i = 0; i < cameraIdList.Count; i++)
            {
                cameraIds[i] = cameraIdList[i].ToString();
            }
            Trigger(cameraIds, null);
        }

        /// <summary>
        /// Trigger an event on an event server.
        /// Then the event will be posted on this machine too.
        /// This method allow the caller to specify a <code>Device Group</code> which this event will be related to.
        /// The <code>Device Group</code> object is the <b>source</b> for this event.
        /// </summary>
        /// <param name="deviceGroupInfo"></param>
        public void Trigger(GroupInfo deviceGroupInfo)
        {
            // Only the group is sent; the device list is written empty.
            Trigger(null, new string[] { deviceGroupInfo.GroupId.ToString() });
        }

        /// <summary>
        /// Trigger an event on an event server.
        /// Then the event will be posted on this machine too.
        /// This method allow the caller to specify devices or a device group which this event will be related to.
        /// The device object, the group object or both are the <b>sources</b> for this event.
        /// </summary>
        /// <param name="device"></param>
        /// <param name="deviceGroup"></param>
        public void Trigger(string device, string deviceGroup)
        {
            // A null device is sent as an empty device list; the group array always holds one
            // element.
            Trigger(device != null ? new string[] { device } : null, new string[] {deviceGroup} );
        }


        /// <summary>
        /// Trigger an event on an event server.
        /// Then the event will be posted on this machine too.
        /// This method allow the caller to specify devices or device groups which this event will be related to.
        /// All devices and device groups will be the <i>sources</i> for this event.
        /// </summary>
        /// <param name="devices"></param>
        /// <param name="deviceGroups"></param>
        public void Trigger(string[] devices, string[] deviceGroups)
        {
            // Builds a targetDevices XML fragment and sends it as the "TargetDevices" metadata
            // value with the event trigger.
            try
            {
                // Create an XML document to send as message data
                MemoryStream ms = new MemoryStream();
                XmlTextWriter sw = new XmlTextWriter(ms, System.Text.Encoding.UTF8);
                sw.WriteStartDocument(true);
                sw.WriteStartElement("rootUnused");
                sw.WriteStartElement("targetDevices");
                // The device list element name depends on the server type, so both spellings must
                // be kept.
                if (_systemInfo.ServerType == ServerTypes.CORPORATE)
                    sw.WriteStartElement("deviceIds");
                else
                    sw.WriteStartElement("devicesIds");
                if (devices != null)
                    foreach (string device in devices)
                        sw.WriteElementString("deviceId", device.ToUpper());
                sw.WriteEndElement();
                sw.WriteStartElement("deviceGroupIds");
                if (deviceGroups != null)
                    foreach (string deviceGroup in deviceGroups)
                        sw.WriteElementString("deviceGroupId", deviceGroup);
                sw.WriteEndElement();
                sw.WriteEndElement();
                sw.WriteEndElement();
                sw.WriteEndDocument();
                sw.Flush();

                // The stream must be rewound after writing or loading reads nothing.
                ms.Position = 0;

                XmlDocument xmlDoc = SafeXmlDocument.LoadMemoryStream(ms);

                KeyValue[] keyValues = new KeyValue[1];
                keyValues[0] = new KeyValue();
                keyValues[0].Key = "TargetDevices";
                // Only the inner XML of the wrapper root is sent, so "rootUnused" never reaches
                // the server.
                keyValues[0].Value = xmlDoc.DocumentElement.InnerXml;

                IKeyValue[] apiKeyValues = keyValues;
                _systemInfo.LoginServer.EventTriggerWithMetadata(Guid, apiKeyValues);
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.GetType() + ": " + ex.Message + "\n" + ex.StackTrace);
            }
        }
    }
}
