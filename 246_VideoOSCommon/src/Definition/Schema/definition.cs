using System.Xml.Serialization;
using System.Collections.Generic;
using System;
using VideoOS.Common.Drivers;
namespace VideoOS.Common.Definition.Schema {

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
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
        
        /// <remarks/>
        public driverType driver {
            get {
                return this.driverField;
            }
            set {
                this.driverField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("settings", IsNullable=false)]
        public settingsType[] properties {
            get {
                return this.propertiesField;
            }
            set {
                this.propertiesField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("type", IsNullable=false)]
        public typeType[] types {
            get {
                return this.typesField;
            }
            set {
                this.typesField = value;
            }
        }
        
        /// <remarks/>
        public hardwareType hardware {
            get {
                return this.hardwareField;
            }
            set {
                this.hardwareField = value;
            }
        }
        
        /// <remarks/>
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
        /// Searching for a setting with the Hardware Id
        /// </summary>
        /// <returns>match on hardwareId</returns>
        public settingsType FindSettingsByHwid(string hwid)
        {
            if (properties == null)
                return null;
            foreach (settingsType settings in properties)
            {
                if (String.Compare(settings.hwid, hwid, true) == 0)
                    return settings;
            }
            return null;
        }

        /// <summary>
        /// Returns settings for name on device definition
        /// </summary>
        public settingType FindHardwareSettingByName(string name)
        {
            if (properties == null)
                return null;
            foreach (settingsType settings in properties)
            {
                if (String.Compare(settings.hwid, "hardware", true) == 0)
                {
                    if (settings.setting == null)
                        continue;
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
        /// Returns settings for a specific type, for the device hardware.
        /// Use the type reference ID to match the hardware settings.
        /// </summary>
        public settingType FindHardwareSettingByTypeReferenceId(string referenceId)
        {
            string[] typenames = FindTypeNamesByReferenceId(referenceId);
            capabilityType capability = hardware.capabilities.FindCapabilityByTypeNames(typenames);
            if (capability == null)
                return null;

            return FindHardwareSettingByName(capability.name);
        }

        /// <summary>
        /// Returns the first type with the specific name
        /// </summary>
        public typeType FindTypeByName(string name)
        {
            foreach (typeType type in types)
            {
                if (type.name == name)
                    return type;
            }
            return null;
        }

        /// <summary>
        /// Return the first type with a specific reference Id
        /// </summary>
        public typeType FindFirstTypeByReferenceId(string referenceId)
        {
            foreach (typeType type in types)
            {
                if (String.Compare(referenceId, type.referenceid, true) == 0)
                    return type;
            }
            return null;
        }

        /// <summary>
        /// Return the type names for a specific reference Id
        /// </summary>
        public string[] FindTypeNamesByReferenceId(string referenceId)
        {
            List<string> typeNames = new List<string>();
            foreach (typeType type in types)
            {
                if (String.Compare(referenceId, type.referenceid, true) == 0)
                    typeNames.Add(type.name);
            }
            return typeNames.ToArray();
        }

        /// <summary>
        /// Creates a list with the supported product Ids from the driver
        /// </summary>
        /// <returns>list with the supported product Ids, empty list if not restricted to a set of product Ids</returns>
        public enumValueType[] GetSupportedProductIds()
        {
            List<enumValueType> supportedProductIds = new List<enumValueType>();

            typeType typeInfo = FindFirstTypeByReferenceId(TypeReferenceIds.ProductId.ToString());
            if (null == typeInfo)
                return supportedProductIds.ToArray();

            enumerationType typeData = DefinitionUtility.GetTypeData(this, typeInfo) as enumerationType;
            if (null == typeData)
                return supportedProductIds.ToArray();

            foreach (enumValueType supportedProductId in typeData.value)
            {
                supportedProductIds.Add(supportedProductId);
            }

            return supportedProductIds.ToArray();
        }
    }
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class settingsType {
        
        private settingType[] settingField;
        
        private string hwidField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("setting")]
        public settingType[] setting {
            get {
                return this.settingField;
            }
            set {
                this.settingField = value;
            }
        }
        
        /// <remarks/>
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
        /// Find setting for the name
        /// </summary>
        /// <returns>settingType</returns>
        public settingType FindSettingByName(string name)
        {
            if (setting == null)
                return null;
            foreach (settingType set in setting)
            {
                if (String.Compare(set.name, name, true) == 0)
                    return set;
            }
            return null;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class hardwareType {
        
        private implementationType implementationField;
        
        private autodetectType autodetectField;
        
        private eventparserType[] eventparsersField;
        
        private capabilitiesType capabilitiesField;
        
        private hardwareptzsettingsType ptzsettingsField;
        
        private deviceType[] devicesField;
        
        private string idField;
        
        /// <remarks/>
        public implementationType implementation {
            get {
                return this.implementationField;
            }
            set {
                this.implementationField = value;
            }
        }
        
        /// <remarks/>
        public autodetectType autodetect {
            get {
                return this.autodetectField;
            }
            set {
                this.autodetectField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("eventparser", IsNullable=false)]
        public eventparserType[] eventparsers {
            get {
                return this.eventparsersField;
            }
            set {
                this.eventparsersField = value;
            }
        }
        
        /// <remarks/>
        public capabilitiesType capabilities {
            get {
                return this.capabilitiesField;
            }
            set {
                this.capabilitiesField = value;
            }
        }
        
        /// <remarks/>
        public hardwareptzsettingsType ptzsettings {
            get {
                return this.ptzsettingsField;
            }
            set {
                this.ptzsettingsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("device", IsNullable=false)]
        public deviceType[] devices {
            get {
                return this.devicesField;
            }
            set {
                this.devicesField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ID {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }

        /// <summary>
        /// Device for Id
        /// </summary>
        public deviceType FindDeviceById(Guid deviceId)
        {
            if (devices == null)
                return null;
            string idStr = deviceId.ToString();
            foreach (deviceType device in devices)
            {
                if ((device.ID != null) && (String.Compare(idStr, device.ID, true) == 0))
                    return device;
            }
            return null;
        }

        /// <summary>
        /// Device for type
        /// </summary>
        public deviceType FindFirstDeviceByType(typereferenceid type)
        {
            if (devices == null)
                return null;
            foreach (deviceType device in devices)
            {
                if (device.typereferenceid == type)
                    return device;
            }
            return null;
        }

        /// <summary>
        /// Event parser for type
        /// </summary>
        public eventparserType FindFirstEventParserByType(notificationtype type)
        {
            if (eventparsers == null)
                return null;
            foreach (eventparserType eventparser in eventparsers)
            {
                if (eventparser.notificationtype == type)
                    return eventparser;
            }
            return null;
        }

        /// <summary>
        /// Does a deep clone on implementation items
        /// </summary>
        public void InitializeImplementationDetails(hardwareType sourceHardwareType)
        {
            if (sourceHardwareType.implementation != null)
            {
                implementation = sourceHardwareType.implementation.Clone();
            }
            if ((sourceHardwareType.autodetect != null) && (this.autodetect != null) &&
            (sourceHardwareType.autodetect.implementation != null))
            {
                this.autodetect.implementation = sourceHardwareType.autodetect.implementation.Clone();
            }
            if (eventparsers != null)
            {
                foreach (eventparserType eventparser in eventparsers)
                {
                    eventparserType sourceEventparser = sourceHardwareType.FindFirstEventParserByType(eventparser.notificationtype);
                    if ((sourceEventparser != null) && (sourceEventparser.implementation != null))
                        eventparser.implementation = sourceEventparser.implementation.Clone();
                }
            }
            if (devices != null)
            {
                foreach (deviceType device in devices)
                {
                    deviceType sourceDevice = sourceHardwareType.FindFirstDeviceByType(device.typereferenceid);
                    if ((sourceDevice != null) && (sourceDevice.implementation != null))
                        device.implementation = sourceDevice.implementation.Clone();
                }
            }
        }
    }
}
