namespace VideoOS.Common.Integration.Definition.Schema {
    using System.Xml.Serialization;
    using System;
    using System.Collections.Generic;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.7.2558.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public partial class definition {
        private driverType driverField;

        private settingsType[] propertiesField;

        private typeType[] typesField;

        private hardwareType hardwareField;

        private currentSchemaId schemaidField;

        public driverType driver {
            get {
                return this.driverField;
            }
            set {
                this.driverField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayItemAttribute("settings", IsNullable=false)]
        public settingsType[] properties {
            get {
                return this.propertiesField;
            }
            set {
                this.propertiesField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayItemAttribute("type", IsNullable=false)]
        public typeType[] types {
            get {
                return this.typesField;
            }
            set {
                this.typesField = value;
            }
        }
        
        public hardwareType hardware {
            get {
                return this.hardwareField;
            }
            set {
                this.hardwareField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public currentSchemaId schemaid {
            get {
                return this.schemaidField;
            }
            set {
                this.schemaidField = value;
            }
        }
        
        /// <summary>
        /// This method will retrieve the settings of a specific hardwareId
        /// </summary>
        /// <param name="hwid">hardware id</param>
        /// <returns>settings</returns>
        public settingsType FindSettingsByHwid(string hwid)
        {
            if (properties == null)
                return null;
            foreach (settingsType settings in properties)
            {
                if (String.Compare(settings.hwid, hwid, true) == 0)
                {
                    return settings;
                }
            }
            return null;
        }

        /// <summary>
        /// This method will find 'hardware' settings based on name
        /// </summary>
        /// <param name="name">setting name</param>
        /// <returns>setting</returns>
        public settingType FindHardwareSettingByName(string name)
        {
            if (properties == null)
                return null;
            foreach (settingsType settings in properties)
            {
                if (String.Compare(settings.hwid, "hardware", true) == 0)
                {
                    foreach (settingType setting in settings.setting)
                    {
                        if (String.Compare(setting.name, name, true) == 0)
                            return setting;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Find 'hardware' setting based on the type the setting extends
        /// </summary>
        /// <param name="referenceId">reference Id</param>
        /// <returns>setting</returns>
        public settingType FindHardwareSettingByTypeReferenceId(Guid referenceId)
        {
            string typeName = FindTypeNameByReferenceId(referenceId);
            capabilityType capability = hardware.capabilities.FindCapabilityByTypeName(typeName);
            if (capability == null)
                return null;
            return FindHardwareSettingByName(capability.name);
        }

        /// <summary>
        /// This method will find a type given it's name
        /// </summary>
        /// <param name="name">type name</param>
        /// <returns>typeType</returns>
        public typeType FindTypeByName(string name)
        {
            foreach (typeType type in types)
            {
                if (type.name == name)
                {
                    return type;
                }
            }
            return null;
        }

        /// <summary>
        /// This method will find a type given it's reference id
        /// </summary>
        /// <param name="referenceId">reference id</param>
        /// <returns>typeType</returns>
        public typeType FindTypeByReferenceId(Guid referenceId)
        {
            String referenceIdStr = referenceId.ToString();
            foreach (var type in types)
            {
                if (string.Equals(referenceIdStr, type.referenceid, StringComparison.OrdinalIgnoreCase))
                {
                    return type;
                }
            }
            return null;
        }

        public string FindTypeNameByReferenceId(Guid referenceId)
        {
            String referenceIdStr = referenceId.ToString();
            foreach (var type in types)
            {
                if (string.Equals(referenceIdStr, type.referenceid, StringComparison.OrdinalIgnoreCase))
                {
                    return type.name;
                }
            }
            return null;
        }

        /// <summary>
        /// The names of all the types with the reference id (one reference id can stand for
        /// several types).
        /// </summary>
        public string[] FindTypeNamesByReferenceId(string referenceId)
        {
            var typeNames = new List<string>();
            foreach (var type in types)
            {
                if (string.Equals(referenceId, type.referenceid, StringComparison.OrdinalIgnoreCase))
                    typeNames.Add(type.name);
            }
            return typeNames.ToArray();
        }

        /// <summary>
        /// This method will return the productIds from the productIds type referenceId.
        /// </summary>
        /// <returns>The productid list</returns>
        public enumValueType[] GetSupportedProductIds()
        {
            List<enumValueType> result = new List<enumValueType>();

            typeType t = FindTypeByReferenceId(TypeReferenceIds.ProductId);
            if (t == null || t.typedef == null || t.typedef.Length < 1 || t.typedef[0].Items == null || t.typedef[0].Items.Length < 1)
                return result.ToArray();

            enumerationType et = t.typedef[0].Items[0] as enumerationType;
            if (et == null)
                return result.ToArray();
                
            foreach (enumValueType i in et.value)
            {
                result.Add(i);
            }
            return result.ToArray();
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.7.2558.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class settingsType {
        
        private settingType[] settingField;
        
        private string hwidField;
        
        [System.Xml.Serialization.XmlElementAttribute("setting")]
        public settingType[] setting {
            get {
                return this.settingField;
            }
            set {
                this.settingField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string hwid {
            get {
                return this.hwidField;
            }
            set {
                this.hwidField = value;
            }
        }

        /// <summary>
        /// This method will find the setting given it's name.
        /// </summary>
        /// <param name="name">setting name</param>
        /// <returns>setting</returns>
        public settingType FindSettingByName(string name)
        {
            if (setting == null)
                return null;
            foreach (settingType setting in this.setting)
            {
                if (String.Compare(setting.name, name, true) == 0)
                {
                    return setting;
                }
            }
            return null;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.7.2558.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class hardwareType {
        
        private implementationType implementationField;
        
        private autodetectType autodetectField;

        private eventparserType[] eventparsersField;

        private eventsType eventsField;

        private supportedeventType[] supportedeventsField;

        private capabilitiesType capabilitiesField;

        private hardwareptzsettingsType ptzsettingsField;

        private deviceType[] devicesField;
        
        public implementationType implementation {
            get {
                return this.implementationField;
            }
            set {
                this.implementationField = value;
            }
        }
        
        public autodetectType autodetect {
            get {
                return this.autodetectField;
            }
            set {
                this.autodetectField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayItemAttribute("eventparser", IsNullable=false)]
        public eventparserType[] eventparsers {
            get {
                return this.eventparsersField;
            }
            set {
                this.eventparsersField = value;
            }
        }
        
        public eventsType events {
            get {
                return this.eventsField;
            }
            set {
                this.eventsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayItemAttribute("event", IsNullable=false)]
        public supportedeventType[] supportedevents {
            get {
                return this.supportedeventsField;
            }
            set {
                this.supportedeventsField = value;
            }
        }
        
        public capabilitiesType capabilities {
            get {
                return this.capabilitiesField;
            }
            set {
                this.capabilitiesField = value;
            }
        }
        
        public hardwareptzsettingsType ptzsettings {
            get {
                return this.ptzsettingsField;
            }
            set {
                this.ptzsettingsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayItemAttribute("device", IsNullable=false)]
        public deviceType[] devices {
            get {
                return this.devicesField;
            }
            set {
                this.devicesField = value;
            }
        }
        
        /// <summary>
        /// This method will find the device given it's index.
        /// </summary>
        /// <param name="index">device index</param>
        /// <returns>device</returns>
        public deviceType FindDeviceByIndex(int index)
        {
            if (devices == null)
                return null;
            foreach (deviceType device in devices)
            {
                if (device.GetDeviceIndex() == index)
                {
                    return device;
                }
            }
            return null;
        }

        /// <summary>
        /// This method will find the first device of a given type.
        /// </summary>
        /// <param name="type">device type</param>
        /// <returns>device</returns>
        public deviceType FindFirstDeviceByType(int type)
        {
            if (devices == null)
                return null;
            foreach (deviceType device in devices)
            {
                if (device.GetDeviceType() == type)
                {
                    return device;
                }
            }
            return null;
        }

        /// <summary>
        /// This method will find the first eventparser of a given notification type.
        /// </summary>
        /// <param name="type">eventparser type</param>
        /// <returns>eventparser</returns>
        public eventparserType FindFirstEventParserByType(notificationtype type)
        {
            if (eventparsers == null)
                return null;
            foreach (eventparserType eventparser in eventparsers)
            {
                if (eventparser.notificationtype == type)
                {
                    return eventparser;
                }
            }
            return null;
        }

        /// <summary>
        /// This method will set the cloned values of the source implementationType, eventparserType and deviceType to the corresponding hardware specific type.
        /// </summary>
        /// <param name="sourceHardwareType">source hardware implementation</param>
        public void InitializeImplementationDetails(hardwareType sourceHardwareType)
        {
            if (sourceHardwareType.implementation != null)
            {
                this.implementation = (implementationType)sourceHardwareType.implementation.Clone();
            }
            if (sourceHardwareType.autodetect != null && this.autodetect != null && sourceHardwareType.autodetect.implementation != null)
            {
                this.autodetect.implementation = (implementationType)sourceHardwareType.autodetect.implementation.Clone();
            }
            if (this.eventparsers != null)
            {
                foreach (eventparserType eventparser in this.eventparsers)
                {
                    eventparserType source = (eventparserType)sourceHardwareType.FindFirstEventParserByType(eventparser.notificationtype);
                    if (source != null && source.implementation != null)
                    {
                        eventparser.implementation = (implementationType)source.implementation.Clone();
                    }
                }
            }
            if (this.devices != null)
            {
                foreach (deviceType device in this.devices)
                {
                    deviceType source = (deviceType)sourceHardwareType.FindFirstDeviceByType(device.GetDeviceType());
                    if (source != null && source.implementation != null)
                    {
                        device.implementation = (implementationType)source.implementation.Clone();
                    }
                }
            }
        }

        /// <summary>
        /// This method will find the event given a specific referenceId.
        /// </summary>
        /// <param name="referenceId">event's reference id</param>
        /// <returns>event</returns>
        public eventType FindEventByReferenceId(string referenceId)
        {
            if (events?.@event == null)
                return null;
            foreach (eventType eventT in events.@event)
            {
                if (String.Compare(eventT.referenceid, referenceId, true) == 0)
                {
                    return eventT;
                }
            }
            return null;
        }

        /// <summary>
        /// This method will find the list of supported events based on the supported events.
        /// </summary>
        /// <returns>the supported events</returns>
        public eventType[] FindSupportedEvents()
        {
            List<eventType> eventList = new List<eventType>();

            //Support events
            if (this.supportedevents != null)
            {
                foreach (var supportedEvent in supportedevents)
                {
                    var returnedEvent = events.FindByReferenceId(supportedEvent.eventreferenceid);
                    if (returnedEvent != null)
                        eventList.Add(returnedEvent);
                }
            }
            return eventList.ToArray();
        }
    }
}
