using System;
using System.Runtime.Serialization;
using VideoOS.Platform.Util;

namespace VideoOS.Platform.AccessControl.Internal.Data
{
    /// <summary>
    /// Property definitions common for access control systems
    /// </summary>
    [DataContract(Name = "AccessControlPropertyDefinition", Namespace = "urn:example-vendor")]
	public class AccessControlPropertyDefinition : IExtensibleDataObject
    {
        /// <summary>
        /// Name displayed when user edits a property
        /// </summary>
        [DataMember(Order = 1)]
		public string DisplayName { get; set; }
        /// <summary>
        /// A unique id
        /// </summary>
        [DataMember(Order = 2)]
        public string Key { get; set; }

        /// <summary>
        /// Default value if no value has been saved before
        /// </summary>
        [DataMember(Order = 3)]
		public string DefaultValue { get; set; }

        /// <summary>
        /// Importance level 0-3 , 0 most important, how hight up in list should this item be shown. In addition to alphabetical order. 
        /// </summary>
        [DataMember(Order = 4)]
        public int Importance { get; set; }
        
        /// <summary>
        /// Tooltip to be shown when property is selected in configuration client.
        /// </summary>
        [DataMember(Order = 6)]
        public string ToolTip { set; get; }

        /// <summary>
        /// Value type. Allowed values defined as const in AccessControlValueTypes class.
        /// </summary>
        [DataMember(Order = 7)]
        public string ValueType { set; get; }

        /// <summary>
        /// Extra properties defining the value type.
        /// Property keys are defined as consts in AccessControlValueTypeProperties_XXX classes. 
        /// E.g allowed values of the constraints typed value.
        /// </summary>
        [DataMember(Order = 8)]
        public VideoOS.Platform.Data.Property[] ValueTypeProperties { set; get; }


        #region IExtensibleDataObject Members
        /// <summary>
        /// Keeps unknown members from newer senders so they round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        #endregion
    }
}
