using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using VideoOS.Platform.Util;

namespace VideoOS.Platform.AccessControl.Internal.Data
{
	/// <summary>
	/// Serialized descriptor of installed access control dlls to online clients
	/// </summary>
	[DataContract(Name = "AccessControlPlugin", Namespace = "urn:example-vendor")]
	public class AccessControlPlugin : IExtensibleDataObject
    {
        /// <summary>
        /// Id of family - dll
        /// </summary>
        [DataMember(Order = 1)]
        public Guid Id { get; private set; }
        /// <summary>
        /// Name : e.g. Open door api
        /// </summary>
        [DataMember(Order = 2)]
        public string Name { get; private set; }
        /// <summary>
        /// Version of plugin
        /// </summary>
        [DataMember(Order = 3)]
        public Version Version { get;private set; }
        /// <summary>
        /// Version of plugin in text format
        /// </summary>
        [DataMember(Order = 4)]
        public string VersionText { get; private set; }

        /// <summary>
        /// Property definitions common for systems
        /// Definitions for properties that can affect how plugin activities are handled e.g. defining communication ports/timeouts etc
        /// Front end clients should use the property definitions when perfoming create access control system requests.
        /// Property values are provided in the related methods and is controlled by the plugin.
        /// </summary>
        [DataMember(Order = 5)]
        public AccessControlPropertyDefinition[] PropertyDefinitions { get; private set; }

        /// <summary>
        /// Needed for serialization
        /// </summary>
        public AccessControlPlugin() { }

		/// <summary>
		/// Constructor for plugin family
		/// </summary>
		/// <param name="id">Dll id</param>
		/// <param name="name">Plugin name</param>
		/// <param name="version">Plugin version</param>
		/// <param name="versionText">Plugin version in text format</param>
		/// <param name="propertyDefinitions">Property definitions</param>
        public AccessControlPlugin(Guid id, string name, Version version, string versionText,
             AccessControlPropertyDefinition[] propertyDefinitions)
        {
            // Id is the only value the serializer keeps in its own member slot for the plugin; all
            // members have private setters, so after construction only deserialization can change
            // them.
            this.Id = id;
            this.Name = name;
            // Version and VersionText are stored independently and nothing here checks that they
            // agree.
            this.Version = version;
            this.VersionText = versionText;
            // The array reference is stored as passed, so a caller that keeps and changes the
            // array also changes what is serialized.
            this.PropertyDefinitions = propertyDefinitions;
        }
        #region IExtensibleDataObject Members
        /// <summary>
        /// Holds members sent by a newer contract version so they survive a round trip through this
        /// older type.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }
        #endregion
    }
}
