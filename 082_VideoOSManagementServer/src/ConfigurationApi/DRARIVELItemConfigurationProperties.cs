/*
 * Supplies the property keys and the factory methods that build ConfigurationAPI Property objects
 * for DRARIVEL kinds, items and options. Each factory turns its argument into a string and uses
 * one of the key fields here as the property name. Guids use their default hyphenated form, ints
 * use the invariant culture, and bools become "True" or "False". Each factory then fills the same
 * metadata: a value type, a settable flag, a display name from ConfigurationApiResources with a
 * matching translation id, and a sort key. The class keeps no state beyond these static keys, so
 * the factories can be called in any order and each call returns a new Property.
 */
using System;

using VideoOS.ConfigurationAPI;
using VideoOS.Management.Server.Properties;

namespace VideoOS.Management.Server.ConfigurationApi
{
    /// <summary>
    /// Property definitions for DRARIVEL related properties.
    /// </summary>
    public static class DRARIVELItemConfigurationProperties
    {
        /// <summary>
        /// Each factory below passes one of these strings as the Property name. Changing a value
        /// therefore changes the key under which callers and stored items find that property.
        /// </summary>
        internal static string PluginIdKey = "PluginId";
        internal static string PluginNameKey = "PluginName";
        internal static string DataVersionKey = "DataVersion";
        internal static string ModifiedUserKey = "ModifiedUser";
        internal static string KindTypeKey = "KindType";
        internal static string SecurityActionKey = "SecurityAction";
        internal static string SecurityActionNamesKey = "SecurityActionNames";
        internal static string DisplayOnGisMapKey = "DisplayOnGisMap";
        internal static string ParentKindKey = "ParentKind";
        /// <summary>
        /// The FQID.* keys split an item's FQID into separate properties, each built by its own
        /// factory. Their values are kind, parent id and server id as Guid strings, scheme, host
        /// and type as given, and port as an invariant integer.
        /// </summary>
        internal static string FQIDKindKey = "FQID.Kind";
        internal static string FQIDParentIdKey = "FQID.ParentId";
        internal static string FQIDServerIdKey = "FQID.ServerId";
        internal static string FQIDSchemeKey = "FQID.Scheme";
        internal static string FQIDHostKey = "FQID.Host";
        internal static string FQIDPortKey = "FQID.Port";
        internal static string FQIDTypeKey = "FQID.Type";
        internal static string GisPointKey = "GisPoint";
        // The marker of an item whose Enabled is stored in a special format (DRARIVELMigrationHandling reads it).
        internal static string EnabledPropertySpecialFormat = "EnabledPropertySpecialFormat";
        /// <summary>
        /// EncryptProperty is the only factory here that uses this key, and it stores it as a Tick
        /// value.
        /// </summary>
        internal static string EncryptKey = "__Encrypt";
        internal static string Licenses = "licenses";
        internal static string Registrations = "registrations";
        /// <summary>
        /// These keys are used by the option factories. An option property and an item property can
        /// share a key's text while being built by different factories.
        /// </summary>
        internal static string OptionIdKey = "OptionId";        
        internal static string OptionXmlKey = "XML";
        /// <summary>
        /// This has the same text as DataVersionKey, so a lookup for "DataVersion" finds the
        /// property whether it came from DataVersionProperty or OptionDataVersionProperty.
        /// </summary>
        internal static string OptionDataVersionKey = "DataVersion";
        internal static string OptionUserKey = "UserPrivate";
        /// <summary>
        /// DRARIVELItemDataVersionSumProperty stores its summed version under this key, separate
        /// from the per-item "DataVersion" key.
        /// </summary>
        internal static string DRARIVELItemDataVersionSumKey = "DRARIVELItemDataVersionSum";

        /// <summary>
        /// The item types of the DRARIVEL items (257's ItemTypes; an option's item type as its path names it) and
        /// the keys of the general item properties (as the platform's Item keeps "Enabled" and "Disabled").
        /// </summary>
        internal const string DRARIVELKind = VideoOS.ConfigurationAPI.ItemTypes.DRARIVELKind;
        /// <summary>
        /// Because these are const, they take the ItemTypes values at compile time; a change in
        /// ItemTypes takes effect only when this code is rebuilt. DRARIVELOption is a plain literal
        /// here instead.
        /// </summary>
        internal const string DRARIVELKindFolder = VideoOS.ConfigurationAPI.ItemTypes.DRARIVELKindFolder;
        internal const string DRARIVELItem = VideoOS.ConfigurationAPI.ItemTypes.DRARIVELItem;
        internal const string DRARIVELItemFolder = VideoOS.ConfigurationAPI.ItemTypes.DRARIVELItemFolder;
        internal const string DRARIVELOption = "DRARIVELOption";
        /// <summary>
        /// These plain names serve as keys for general item properties and are kept alongside the
        /// item type names so callers have one place to read both.
        /// </summary>
        internal const string Id = "Id";
        internal const string Name = "Name";
        internal const string Enabled = "Enabled";
        internal const string Disabled = "Disabled";
        internal const string LastModified = "LastModified";


        /// <summary>
        /// Creates kind constant property
        /// </summary>
        /// <param name="kind"></param>
        /// <param name="isSettable"></param>
        /// <returns></returns>
        public static Property FQIDKindProperty(Guid kind, bool isSettable)
        {
            // The Guid becomes its default hyphenated string, e.g. a kind Guid is stored as
            // "xxxxxxxx-xxxx-xxxx-xxxx-xxxxxxxxxxxx" under "FQID.Kind". isSettable is passed
            // through unchanged, so the caller decides whether clients may edit it.
            return new Property(FQIDKindKey, kind.ToString())
            {
                ValueType = "String",
                IsSettable = isSettable,
                DisplayName = ConfigurationApiResources.PropertyDRARIVELItemKind,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyDRARIVELItemKind",
                UIImportance = UIImportance.Default,
                SortKey = 100
            };
        }

        /// <summary>
        /// Creates server id constant property
        /// </summary>
        public static Property FQIDServerIdProperty(Guid serverId, bool isSettable)
        {
            // The same pattern as FQIDKindProperty: the Guid is stored as its default string under
            // "FQID.ServerId", with ValueType "String".
            return new Property(FQIDServerIdKey, serverId.ToString())
            {
                ValueType = "String",
                IsSettable = isSettable,
                DisplayName = ConfigurationApiResources.PropertyDRARIVELItemServerId,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyDRARIVELItemServerId",
                UIImportance = UIImportance.Default,
                SortKey = 100
            };
        }

        /// <summary>
        /// Creates parent id  constant property
        /// </summary>
        public static Property FQIDParentIdProperty(Guid parentId, bool isSettable)
        {
            // The parent id is stored as a Guid string under "FQID.ParentId"; the type system
            // rules out a null value, but Guid.Empty is stored as given.
            return new Property(FQIDParentIdKey, parentId.ToString())
            {
                ValueType = "String",
                IsSettable = isSettable,
                DisplayName = ConfigurationApiResources.PropertyDRARIVELItemParentId,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyDRARIVELItemParentId",
                UIImportance = UIImportance.Default,
                SortKey = 100
            };
        }

        /// <summary>
        /// Creates scheme constant property
        /// </summary>
        public static Property FQIDSchemeProperty(string scheme, bool isSettable)
        {
            // The scheme string is stored exactly as passed, including null or empty, because
            // nothing here checks or trims it.
            return new Property(FQIDSchemeKey, scheme)
            {
                ValueType = "String",
                IsSettable = isSettable,
                DisplayName = ConfigurationApiResources.PropertyDRARIVELItemScheme,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyDRARIVELItemScheme",
                UIImportance = UIImportance.Default,
                SortKey = 100
            };
        }

        /// <summary>
        /// Creates host constant property
        /// </summary>
        public static Property FQIDHostProperty(string host, bool isSettable)
        {
            // The host is stored as given, with no parsing or normalising, under "FQID.Host".
            return new Property(FQIDHostKey, host)
            {
                ValueType = "String",
                IsSettable = isSettable,
                DisplayName = ConfigurationApiResources.PropertyDRARIVELItemHost,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyDRARIVELItemHost",
                UIImportance = UIImportance.Default,
                SortKey = 100
            };
        }

        /// <summary>
        /// Creates port constant property
        /// </summary>
        public static Property FQIDPortProperty(int port, bool isSettable)
        {
            // InvariantCulture keeps the number format fixed whatever the server's culture is,
            // e.g. 8080 becomes "8080" and -1 becomes "-1". ValueType "Int" marks it as numeric
            // even though the stored value is a string.
            return new Property(FQIDPortKey, port.ToString(System.Globalization.CultureInfo.InvariantCulture))
            {
                ValueType = "Int",
                IsSettable = isSettable,
                DisplayName = ConfigurationApiResources.PropertyDRARIVELItemPort,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyDRARIVELItemPort",
                UIImportance = UIImportance.Default,
                SortKey = 100
            };
        }

        /// <summary>
        /// Creates item type constant property
        /// </summary>
        public static Property FQIDTypeProperty(string type, bool isSettable)
        {
            // The type string is copied without checking it against the item type constants above.
            return new Property(FQIDTypeKey, type)
            {
                ValueType = "String",
                IsSettable = isSettable,
                DisplayName = ConfigurationApiResources.PropertyDRARIVELItemType,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyDRARIVELItemType",
                UIImportance = UIImportance.Default,
                SortKey = 100
            };
        }

        /// <summary>
        /// GIS supporting property
        /// </summary>
        /// <param name="gisPoint"></param>
        /// <param name="isSettable"></param>
        /// <returns></returns>
        public static Property GisPointProperty(string gisPoint, bool isSettable)
        {
            // The GIS point string is stored unparsed, so whatever format the caller uses is what
            // clients receive under "GisPoint".
            return new Property(GisPointKey, gisPoint)
            {
                ValueType = "String",
                IsSettable = isSettable,
                DisplayName = ConfigurationApiResources.PropertyDRARIVELItemGisPointId,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyDRARIVELItemGisPointId",
                UIImportance = UIImportance.Default,
                SortKey = 100
            };
        }

        /// <summary>
        /// __Encrypt property
        /// </summary>
        /// <param name="propertyValue"></param>
        /// <returns></returns>
        public static Property EncryptProperty(bool propertyValue)
        {
            // A Tick property carries bool text: true becomes "True" and false becomes "False".
            // Unlike most factories here it is always settable, and it sits at SortKey 107.
            return new Property(EncryptKey, propertyValue.ToString())
            {
                ValueType = "Tick",
                IsSettable = true,
                DisplayName = ConfigurationApiResources.PropertyDRARIVELItemEncrypt,
                ItemReference = false,
                ServerValidation =false,
                TranslationId = "PropertyDRARIVELItemEncrypt",
                UIImportance = UIImportance.Default,
                SortKey = 107
            };
        }

        /// <summary>
        /// A kind property property (kind of the DRARIVELItem[kind of plugin])
        /// </summary>
        /// <param name="pluginId"></param>
        /// <param name="isSettable"></param>
        /// <returns></returns>
        public static Property PluginIdProperty(Guid pluginId, bool isSettable)
        {
            // The plugin Guid is stored as its default string under "PluginId", with SortKey 100.
            return new Property(PluginIdKey, pluginId.ToString())
            {
                ValueType = "String",
                IsSettable = isSettable,
                DisplayName = ConfigurationApiResources.PropertyDRARIVELKindPluginId,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyDRARIVELKindPluginId",
                UIImportance = UIImportance.Default,
                SortKey = 100
            };
        }

        /// <summary>
        /// A kind property property (kind of the DRARIVELItem[kind of plugin])
        /// </summary>
        /// <param name="pluginName"></param>
        /// <param name="isSettable"></param>
        /// <returns></returns>
        public static Property PluginNameProperty(string pluginName, bool isSettable)
        {
            // The plugin name is copied as given. It uses SortKey 102, where the other plugin
            // property uses 100.
            return new Property(PluginNameKey, pluginName)
            {
                ValueType = "String",
                IsSettable = isSettable,
                DisplayName = ConfigurationApiResources.PropertyDRARIVELKindPluginName,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyDRARIVELKindPluginName",
                UIImportance = UIImportance.Default,
                SortKey = 102
            };
        }

        /// <summary>
        /// data version for drarivel item and drarivel option,  compare to ModifiedUserProperty()
        /// </summary>
        /// <param name="dataVersion"></param>
        /// <returns></returns>
        public static Property DataVersionProperty(int dataVersion)
        {
            // IsSettable is fixed to false, so the version is read-only whatever the caller wants.
            // Its display name and translation id come from the same resource entry as
            // DRARIVELItemDataVersionSumProperty, but it uses DataVersionKey and SortKey 106.
            return new Property(DataVersionKey, dataVersion.ToString(System.Globalization.CultureInfo.InvariantCulture))
            {
                ValueType = "Int",
                IsSettable = false,
                DisplayName = ConfigurationApiResources.PropertyDRARIVELItemDataVersionSum,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyDRARIVELItemDataVersionSum",
                UIImportance = UIImportance.Default,
                SortKey = 106
            };
        }

        /// <summary>
        ///  Signifies the last modifying user name
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public static Property ModifiedUserProperty(string name)
        {
            // The user name is stored as given and is always read-only, next to the data version,
            // at SortKey 107.
            return new Property(ModifiedUserKey, name)
            {
                ValueType = "String",
                IsSettable = false,
                DisplayName = ConfigurationApiResources.PropertyDRARIVELItemModifiedUser,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyDRARIVELItemModifiedUser",
                UIImportance = UIImportance.Default,
                SortKey = 107
            };
        }


        /// <summary>
        ///  kind type property
        /// </summary>
        /// <param name="name"></param>
        /// <param name="isSettable"></param>
        /// <returns></returns>
        public static Property KindTypeProperty(string name, bool isSettable)
        {
            // As an Enum, this offers two choices through ValueTypeInfos: Name "Item" with Value
            // "ITEM", and Name "Option" with Value "OPTION". The name argument becomes the
            // property value without being checked against these, so any other string is stored as
            // passed.
            return new Property(KindTypeKey, name)
            {
                ValueType = "Enum",
                IsSettable = isSettable,
                DisplayName = ConfigurationApiResources.PropertyDRARIVELKindKindType,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyDRARIVELKindKindType",
                UIImportance = UIImportance.Default,
                SortKey = 107
                ,
                ValueTypeInfos = new ValueTypeInfo[] { new ValueTypeInfo() { Name = "Item", Value = "ITEM" }, new ValueTypeInfo() { Name = "Option", Value = "OPTION" } }
            };
        }

        /// <summary>
        /// Signifies Rule-based Access Control Actions for DRARIVEL Items
        /// </summary> 
        /// <param name="name"></param>
        /// <param name="isSettable"></param>
        /// <returns></returns>
        public static Property SecurityActionProperty(string name, bool isSettable)
        {
            // Besides its translation id, this has a tooltip translation id, one of only three
            // factories here that set one.
            return new Property(SecurityActionKey, name)
            {
                ValueType = "String",
                IsSettable = isSettable,
                DisplayName = ConfigurationApiResources.PropertyDRARIVELKindSecurityAction,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyDRARIVELKindSecurityAction",
                ToolTipTranslationId = "PropertyDRARIVELKindSecurityActionToolTip",
                UIImportance = UIImportance.Default,
                SortKey = 107
            };
        }

        /// <summary>
        /// Signifies Rule-based Access Control Action names
        /// </summary>
        /// <param name="name"></param>
        /// <param name="isSettable"></param>
        /// <returns></returns>
        public static Property SecurityActionNamesProperty(string name, bool isSettable)
        {
            // SortKey 108 is the highest sort key in this class. Like SecurityActionProperty, it
            // stores the string as given and carries a tooltip id.
            return new Property(SecurityActionNamesKey, name)
            {
                ValueType = "String",
                IsSettable = isSettable,
                DisplayName = ConfigurationApiResources.PropertyDRARIVELKindSecurityActionNames,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyDRARIVELKindSecurityActionNames",
                ToolTipTranslationId = "PropertyDRARIVELKindSecurityActionNamesToolTip",
                UIImportance = UIImportance.Default,
                SortKey = 108
            };
        }

        /// <summary>
        /// Indicates whether the item (with the specific kind) should be displayed as GIS map items
        /// </summary>
        /// <param name="propertyValue"></param>
        /// <returns></returns>
        public static Property DisplayOnGisMapProperty(bool propertyValue)
        {
            // This is always settable, and the bool is stored as "True" or "False" under
            // "DisplayOnGisMap".
            return new Property(DisplayOnGisMapKey, propertyValue.ToString())
            {
                ValueType = "Tick",
                IsSettable = true,
                DisplayName = ConfigurationApiResources.PropertyDRARIVELKindDisplayOnGisMap,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyDRARIVELKindDisplayOnGisMap",
                UIImportance = UIImportance.Default,
                SortKey = 107
            };
        }

        /// <summary>
        /// Signifies which DRARIVELItems are allowed to sit under a specific DRARIVELItem.
        /// </summary>
        /// <param name="kind"></param>
        /// <param name="isSettable"></param>
        /// <returns></returns>
        public static Property ParentKindProperty(Guid kind, bool isSettable)
        {
            // The kind Guid is stored under "ParentKind" in the same string form as
            // FQIDKindProperty, but with a different key and display text.
            return new Property(ParentKindKey, kind.ToString())
            {
                ValueType = "String",
                IsSettable = isSettable,
                DisplayName = ConfigurationApiResources.PropertyDRARIVELKindParentKind,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyDRARIVELKindParentKind",
                UIImportance = UIImportance.Default,
                SortKey = 100
            };
        }

        /// <summary>
        /// data version for drarivel item and drarivel option, compare to ModifiedUserProperty()
        /// </summary>
        /// <param name="sum"></param>
        /// <returns></returns>
        public static Property DRARIVELItemDataVersionSumProperty(int sum)
        {
            // The sum is always read-only and formatted with the invariant culture, e.g. 42
            // becomes "42" under "DRARIVELItemDataVersionSum".
            return new Property(DRARIVELItemDataVersionSumKey, sum.ToString(System.Globalization.CultureInfo.InvariantCulture))
            {
                ValueType = "Int",
                IsSettable = false,
                DisplayName = ConfigurationApiResources.PropertyDRARIVELItemDataVersionSum,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyDRARIVELItemDataVersionSum",
                UIImportance = UIImportance.Default,
                SortKey = 100
            };
        }

        /// <summary>
        /// Creates options id constant property
        /// </summary>
        public static Property OptionIdProperty(Guid optionId, bool isSettable)
        {
            // The option Guid is stored as its default string, with SortKey 102.
            return new Property(OptionIdKey, optionId.ToString())
            {
                ValueType = "String",
                IsSettable = isSettable,
                DisplayName = ConfigurationApiResources.PropertyDRARIVELOptionId,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyDRARIVELOptionId",
                UIImportance = UIImportance.Default,
                SortKey = 102
            };
        }

        /// <summary>
        /// An XML property - internal value stored in the Option object
        /// </summary>
        /// <param name="xml"></param>
        /// <param name="isSettable"></param>
        /// <returns></returns>
        public static Property OptionXmlProperty(string xml, bool isSettable)
        {
            // The XML is kept as an opaque String. ServerValidation is false and nothing here
            // parses it, so malformed XML passes through unchanged.
            return new Property(OptionXmlKey, xml)
            {
                ValueType = "String",
                IsSettable = isSettable,
                DisplayName = ConfigurationApiResources.PropertyDRARIVELOptionXml,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyDRARIVELOptionXml",
                UIImportance = UIImportance.Default,
                SortKey = 103
            };
        }

        /// <summary>
        /// User-private option flag.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static Property OptionUserProperty(bool value)
        {
            // This is always settable and stores "True" or "False" under "UserPrivate", with a
            // tooltip translation id.
            return new Property(OptionUserKey, value.ToString())
            {
                ValueType = "Tick",
                IsSettable = true,
                DisplayName = ConfigurationApiResources.PropertyDRARIVELOptionUser,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyDRARIVELOptionUser",
                ToolTipTranslationId = "PropertyDRARIVELOptionUserToolTip",
                UIImportance = UIImportance.Default,
                SortKey = 104
            };
        }

        /// <summary>
        /// A property indicating the data version of the option definition.
        /// </summary>
        /// <param name="dataVersion"></param>
        /// <param name="isSettable"></param>
        /// <returns></returns>
        public static Property OptionDataVersionProperty(int dataVersion, bool isSettable)
        {
            // Unlike DataVersionProperty, which is always read-only, this lets the caller choose
            // whether it is settable. It uses the same "DataVersion" key text with SortKey 104.
            return new Property(OptionDataVersionKey, dataVersion.ToString(System.Globalization.CultureInfo.InvariantCulture))
            {
                ValueType = "Int",
                IsSettable = isSettable,
                DisplayName = ConfigurationApiResources.PropertyDRARIVELOptionDataVersion,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyDRARIVELOptionDataVersion",
                UIImportance = UIImportance.Default,
                SortKey = 104
            };
        }
    }
}
