using System;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Runtime.Serialization;
using System.Security;

namespace VideoOS.ConfigurationApi.ClientService
{
    /// <summary>
    /// An item in the configuration.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="ConfigurationItem", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.ConfigurationAPI")]
    public class ConfigurationItem : object, System.Runtime.Serialization.IExtensibleDataObject
    {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private ConfigurationItem[] ChildrenField;
        
        private bool ChildrenFilledField;
        
        private string DisplayNameField;
        
        [System.NonSerializedAttribute()]
        private EnablePropertyInfo EnablePropertyField;
        
        private string ItemCategoryField;
        
        private string ItemTypeField;
        
        private string[] MethodIdsField;
        
        private string ParentPathField;
        
        private string PathField;
        
        private Property[] PropertiesField;
        
        private string ServerCookieField;
        
        private int SortKeyField;
        
        private string UIHintField;
        
        /// <summary>
        /// Gets or sets the data stored as an extension
        /// </summary>
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData
        {
            get
            {
                return this.extensionDataField;
            }
            set
            {
                this.extensionDataField = value;
            }
        }
        
        /// <summary>
        /// Children
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public ConfigurationItem[] Children
        {
            get
            {
                return this.ChildrenField;
            }
            set
            {
                this.ChildrenField = value;
            }
        }
        
        /// <summary>
        /// True, if all children to this item have been gathered, false if not
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool ChildrenFilled
        {
            get
            {
                return this.ChildrenFilledField;
            }
            set
            {
                this.ChildrenFilledField = value;
            }
        }
        
        /// <summary>
        /// The name this item should be presented as in the user interface.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string DisplayName
        {
            get
            {
                return this.DisplayNameField;
            }
            set
            {
                this.DisplayNameField = value;
            }
        }
        
        /// <summary>
        /// Information about the enabled state of the item.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public EnablePropertyInfo EnableProperty
        {
            get
            {
                return this.EnablePropertyField;
            }
            set
            {
                this.EnablePropertyField = value;
            }
        }
        
        /// <summary>
        /// Denotes the category of this item.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ItemCategory
        {
            get
            {
                return this.ItemCategoryField;
            }
            set
            {
                this.ItemCategoryField = value;
            }
        }
        
        /// <summary>
        /// The type of item.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ItemType
        {
            get
            {
                return this.ItemTypeField;
            }
            set
            {
                this.ItemTypeField = value;
            }
        }
        
        /// <summary>
        /// A list of the methods which can be used on this item.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string[] MethodIds
        {
            get
            {
                return this.MethodIdsField;
            }
            set
            {
                this.MethodIdsField = value;
            }
        }
        
        /// <summary>
        /// A string describing the parent of the Item.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ParentPath
        {
            get
            {
                return this.ParentPathField;
            }
            set
            {
                this.ParentPathField = value;
            }
        }
        
        /// <summary>
        /// A string describing the path of the Item.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Path
        {
            get
            {
                return this.PathField;
            }
            set
            {
                this.PathField = value;
            }
        }
        
        /// <summary>
        /// Properties of the Item.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public Property[] Properties
        {
            get
            {
                return this.PropertiesField;
            }
            set
            {
                this.PropertiesField = value;
            }
        }
        
        /// <summary>
        /// A cookie for synchronization of this object with its origin.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ServerCookie
        {
            get
            {
                return this.ServerCookieField;
            }
            set
            {
                this.ServerCookieField = value;
            }
        }
        
        /// <summary>
        /// A key describing the sort order of items within a Children array.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int SortKey
        {
            get
            {
                return this.SortKeyField;
            }
            set
            {
                this.SortKeyField = value;
            }
        }
        
        /// <summary>
        /// String describing the presentation form of this item.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string UIHint
        {
            get
            {
                return this.UIHintField;
            }
            set
            {
                this.UIHintField = value;
            }
        }

        internal ConfigurationItem CloneWithOnlyChildItemChildren()
        {
            ConfigurationItem item = new ConfigurationItem()
            {
                ChildrenFilled = true,
                DisplayName = this.DisplayName,
                EnableProperty = this.EnableProperty,
                ItemCategory = this.ItemCategory,
                ItemType = this.ItemType
            };
            item.MethodIds = this.MethodIds?.Clone() as string[];
            item.ParentPath = this.ParentPath;
            item.Path = this.Path;
            item.Properties = this.Properties?.Clone() as Property[];
            item.ServerCookie = this.ServerCookie;
            item.SortKey = this.SortKey;
            item.UIHint = this.UIHint;
            item.Children = this.Children?.Where(c => (c.ItemCategory == "ChildItem")).ToArray();

            return item;
        }
        internal ConfigurationItem CloneWithNewProperties(Property[] properties)
        {
            ConfigurationItem item = new ConfigurationItem()
            {
                ChildrenFilled = true,
                DisplayName = this.DisplayName,
                EnableProperty = this.EnableProperty,
                ItemCategory = this.ItemCategory,
                ItemType = this.ItemType
            };
            item.MethodIds = this.MethodIds?.Clone() as string[];
            item.ParentPath = this.ParentPath;
            item.Path = this.Path;
            item.Properties = properties;
            item.ServerCookie = this.ServerCookie;
            item.SortKey = this.SortKey;
            item.UIHint = this.UIHint;
            item.Children = this.Children?.Where(c => (c.ItemCategory == "ChildItem")).ToArray();

            return item;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="EnablePropertyInfo", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.ConfigurationAPI")]
    public class EnablePropertyInfo : object, System.Runtime.Serialization.IExtensibleDataObject {
        
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private string DisplayNameField;
        
        private bool EnabledField;
        
        private string TranslationIdField;
        
        private bool UIToFollowEnabledField;
        
        /// <summary>
        /// Gets or sets the data stored as an extension
        /// </summary>
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        /// <summary>
        /// The name the value should be presented as in the user interface.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string DisplayName {
            get {
                return this.DisplayNameField;
            }
            set {
                this.DisplayNameField = value;
            }
        }
        
        /// <summary>
        /// Indicator to whether the item is enabled.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool Enabled {
            get {
                return this.EnabledField;
            }
            set {
                this.EnabledField = value;
            }
        }
        
        /// <summary>
        /// English (and fallback) translation of the DisplayName of the Property
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string TranslationId {
            get {
                return this.TranslationIdField;
            }
            set {
                this.TranslationIdField = value;
            }
        }
        
        /// <summary>
        /// Indicates that UI should follow the Enabled property
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool UIToFollowEnabled {
            get {
                return this.UIToFollowEnabledField;
            }
            set {
                this.UIToFollowEnabledField = value;
            }
        }
    }
    
    [System.Diagnostics.DebuggerDisplayAttribute("{Key} = {Value}")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="Property", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.ConfigurationAPI")]
    public class Property : object, System.Runtime.Serialization.IExtensibleDataObject {
        
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private string DisplayNameField;
        
        private bool IsSettableField;
        
        private bool ItemReferenceField;
        
        private string KeyField;
        
        private string SelectedValueTypeInfoNameField;
        
        private bool ServerValidationField;
        
        private int SortKeyField;
        
        private string ToolTipTranslationIdField;
        
        private string TranslationIdField;
        
        private int UIImportanceField;
        
        private string ValueField;
        
        private string[] ValueArrayField;
        
        private string ValueTypeField;
        
        private ValueTypeInfo[] ValueTypeInfosField;

        private bool IsSecureValue;
        private SecureString SecureValueField;

        /// <summary>
        /// Gets or sets the data stored as an extension
        /// </summary>
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        /// <summary>
        /// The name the value should be presented as in the user interface.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string DisplayName {
            get {
                return this.DisplayNameField;
            }
            set {
                this.DisplayNameField = value;
            }
        }
        
        /// <summary>
        /// Indicator to whether the value of this property can be set.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool IsSettable {
            get {
                return this.IsSettableField;
            }
            set {
                this.IsSettableField = value;
            }
        }
        
        /// <summary>
        /// Indicator to whether the value of this property is a reference to an item.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool ItemReference {
            get {
                return this.ItemReferenceField;
            }
            set {
                this.ItemReferenceField = value;
            }
        }
        
        /// <summary>
        /// The key of the property.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Key {
            get {
                return this.KeyField;
            }
            set {
                this.KeyField = value;
                EnsureSecure();
            }
        }

        void EnsureSecure()
        {
            if (UIImportanceField == 4 || String.Compare(Key?.ToLower(), "password") == 0)
            {
                IsSecureValue = true;
                if (!String.IsNullOrEmpty(ValueField))
                {
                    SecureValueField = Platform.Login.Util.ToSecureString(ValueField);
                    ValueField = String.Empty;
                }
            }
        }
        /// <summary>
        /// Name identifying the currently selected type of the property.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string SelectedValueTypeInfoName {
            get {
                return this.SelectedValueTypeInfoNameField;
            }
            set {
                this.SelectedValueTypeInfoNameField = value;
            }
        }
        
        /// <summary>
        /// True, if the value should be validated by the server.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool ServerValidation {
            get {
                return this.ServerValidationField;
            }
            set {
                this.ServerValidationField = value;
            }
        }
        
        /// <summary>
        /// A key describing the sort order of the properties.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int SortKey {
            get {
                return this.SortKeyField;
            }
            set {
                this.SortKeyField = value;
            }
        }
        
        /// <summary>
        /// English (and fallback) translation of the tool tip of the Property
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ToolTipTranslationId {
            get {
                return this.ToolTipTranslationIdField;
            }
            set {
                this.ToolTipTranslationIdField = value;
            }
        }
        
        /// <summary>
        /// English (and fallback) translation of the DisplayName of the Property
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string TranslationId {
            get {
                return this.TranslationIdField;
            }
            set {
                this.TranslationIdField = value;
            }
        }
        
        /// <summary>
        /// Describes how important this information is in the user interface for configurations.
        /// A value of 4 makes the value secure.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int UIImportance {
            get {
                return this.UIImportanceField;
            }
            set {
                this.UIImportanceField = value;
                EnsureSecure();
            }
        }
        
        /// <summary>
        /// The property's primary value stored as a string.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Value {
            get
            {
                if (IsSecureValue)
                {
                    if (SecureValue == null)
                        return String.Empty;
                    return new NetworkCredential(string.Empty, SecureValue).Password;
                }
                return this.ValueField;
            }
            set
            {
                if (IsSecureValue)
                {
                    SecureValueField = Platform.Login.Util.ToSecureString(value);
                }
                else
                    this.ValueField = value;
            }
        }

        /// <summary>
        /// Only used if the value is secure
        /// </summary>
        public SecureString SecureValue
        {
            get
            {
                return SecureValueField;
            }
            set
            {
                IsSecureValue = true;
                SecureValueField = value;
            }
        }

        /// <summary>
        /// For properties like alarm filter lists, the property should be gathered in an array,
        /// so that the clients don't have parse it themselves.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string[] ValueArray {
            get {
                return this.ValueArrayField;
            }
            set {
                this.ValueArrayField = value;
            }
        }
        
        /// <summary>
        /// The type of the value.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ValueType {
            get {
                return this.ValueTypeField;
            }
            set {
                this.ValueTypeField = value;
            }
        }
        
        /// <summary>
        /// Collection of ValueTypeInfo describing the possible values of the Property
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public ValueTypeInfo[] ValueTypeInfos {
            get {
                return this.ValueTypeInfosField;
            }
            set {
                this.ValueTypeInfosField = value;
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="MethodInfo", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.ConfigurationAPI")]
    public class MethodInfo : object, System.Runtime.Serialization.IExtensibleDataObject {
        
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private byte[] BitmapField;
        
        private string DisplayNameField;
        
        private string MethodIdField;
        
        private string TranslationIdField;
        
        /// <summary>
        /// Gets or sets the data stored as an extension
        /// </summary>
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        /// <summary>
        /// The bitmap of the method.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public byte[] Bitmap {
            get {
                return this.BitmapField;
            }
            set {
                this.BitmapField = value;
            }
        }
        
        /// <summary>
        /// The name the method should be presented as in the user interface.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string DisplayName {
            get {
                return this.DisplayNameField;
            }
            set {
                this.DisplayNameField = value;
            }
        }
        
        /// <summary>
        /// Method Id describing the method.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string MethodId {
            get {
                return this.MethodIdField;
            }
            set {
                this.MethodIdField = value;
            }
        }
        
        /// <summary>
        /// English (and fallback) translation of the method name
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string TranslationId {
            get {
                return this.TranslationIdField;
            }
            set {
                this.TranslationIdField = value;
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ItemFilter", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.ConfigurationAPI")]
    public class ItemFilter : object, System.Runtime.Serialization.IExtensibleDataObject {
        
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private EnableFilter EnableFilterField;
        
        private string ItemTypeField;
        
        private PropertyFilter[] PropertyFiltersField;
        
        public ItemFilter() {
        }
        
        public ItemFilter(string itemType, PropertyFilter[] propertyFilters, EnableFilter enableFilter) {
            this.ItemType = itemType;
            this.PropertyFilters = propertyFilters;
            this.EnableFilter = enableFilter;
        }
        
        public ItemFilter(string itemType, PropertyFilter[] propertyFilters) {
            this.ItemType = itemType;
            this.PropertyFilters = propertyFilters;
            this.EnableFilter = EnableFilter.Enabled;
        }
        
        /// <summary>
        /// Gets or sets the data stored as an extension
        /// </summary>
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        /// <summary>
        /// Filter on the enabled state of an item.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public EnableFilter EnableFilter {
            get {
                return this.EnableFilterField;
            }
            set {
                this.EnableFilterField = value;
            }
        }
        
        /// <summary>
        /// The ItemType to filter on.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ItemType {
            get {
                return this.ItemTypeField;
            }
            set {
                this.ItemTypeField = value;
            }
        }
        
        /// <summary>
        /// The filters for the different properties of items with type ItemType
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public PropertyFilter[] PropertyFilters {
            get {
                return this.PropertyFiltersField;
            }
            set {
                this.PropertyFiltersField = value;
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="PropertyFilter", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.ConfigurationAPI")]
    public class PropertyFilter : object, System.Runtime.Serialization.IExtensibleDataObject {
        
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private string KeyField;
        
        private Operator OperatorField;
        
        private string ValueField;
        
        public PropertyFilter() {
        }
        
        public PropertyFilter(string key, Operator opr, string value) {
            this.Key = key;
            this.Operator = opr;
            this.Value = value;
        }
        
        /// <summary>
        /// Gets or sets the data stored as an extension
        /// </summary>
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        /// <summary>
        /// The key of the property, which should be of a specific value.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Key {
            get {
                return this.KeyField;
            }
            set {
                this.KeyField = value;
            }
        }
        
        /// <summary>
        /// The operator to use when deciding whether or not an item matches the filter.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public Operator Operator {
            get {
                return this.OperatorField;
            }
            set {
                this.OperatorField = value;
            }
        }
        
        /// <summary>
        /// The value of the property.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Value {
            get {
                return this.ValueField;
            }
            set {
                this.ValueField = value;
            }
        }
    }
}
