using System.Collections.Generic;
using System.Linq;
using VideoOS.ConfigurationAPI;
using VideoOS.Management.Server.ConfigurationApi;
using VideoOS.Platform.Proxy.RestApi;

namespace VideoOS.Management.Server.RestApi
{
    /// <summary>
    /// Lists of method ids, property keys and item types that the REST API treats differently from
    /// the Configuration API.
    /// </summary>
    internal static class SpecialCases
    {
        private static List<string> _internalMethods = null;
        private static readonly List<string> RestApiPrivateProperties = new List<string>() { "recordingServerPath" };

        /// <summary>
        /// List of item types that should use query when using an array new Rest API
        /// <para>Construct methodId as Add + ItemType</para>
        /// </summary>
        private static readonly List<string> QueryTypes = new List<string>()
        {
            "Hardware",
            "Camera",
            "Microphone",
            "Speaker",
            "Metadata",
            "InputEvent",
            "Output"
        };

        /// <summary>
        /// Gets or sets the name convert used.
        /// </summary>
        public static INameConvert NameConvert { get; set; } = new NameConvert();

        /// <summary>
        /// Determines if a method id is internal i.e. should not be shown as action in the Rest API
        /// </summary>
        /// <param name="id">The method id, e.g. Connect</param>
        /// <returns>True of the id is to be private</returns>
        public static bool IsMethodInternal(string id)
        {
            // Built lazily without locking; two concurrent first calls may each build the list,
            // which is harmless because the content is the same.
            if (_internalMethods == null)
            {
                //Listing all the ids for non Add or Remove methods                
                _internalMethods = new List<string>()
                {
                    "LoadTasks",
                    "AddDeviceGroup",
                    "RemoveDeviceGroup",
                    "AddBasicOwnerInfo",
                    "RemoveBasicOwnerInfo"
                };

                //Add all Add, Remove and Delete for the ItemTypes that can be added. Only the ones that can be and from NameConvert so we do not have to hard code them 
                foreach (var itemType in NameConvert.UnderstoodItemTypes)
                {
                    // Every understood item type gets its Add, Remove and Delete ids, with and
                    // without the MethodId prefix, so all of them are hidden as actions.
                    _internalMethods.Add("Add" + itemType);
                    _internalMethods.Add("Remove" + itemType);
                    _internalMethods.Add("Delete" + itemType);
                    _internalMethods.Add("MethodIdAdd" + itemType);
                    _internalMethods.Add("MethodIdRemove" + itemType);
                    _internalMethods.Add("MethodIdDelete" + itemType);
                }

                // These four are taken back out so that they remain visible as actions.
                _internalMethods.Remove("AddStream");
                _internalMethods.Remove("RemoveStream");
                _internalMethods.Remove("AddHardware");
                _internalMethods.Remove("RemoveRecordingServer");
            }

            // The comparison is case sensitive.
            return _internalMethods.Contains(id);
        }

        /// <summary>
        /// Determines if a property key should be internal
        /// </summary>
        /// <param name="key">The property key</param>
        /// <returns>True if this is to be private</returns>
        public static bool IsPropertyRestApiPrivate(string key)
        {
            return RestApiPrivateProperties.Contains(key);
        }

        /// <summary>
        /// Determines if the item type use query when used as arguments in new Rest API
        /// </summary>
        /// <param name="itemType">The item type to be tested</param>
        /// <returns>True if this to be skipped as method/action</returns>
        public static bool UseQueryForMethodSupportedForArray(string itemType)
        {
            return QueryTypes.Contains(itemType);
        }

        /// <summary>
        /// <para>Gets the <see cref="ConfigurationItemPath"/> for a item type.</para>
        /// </summary>
        /// <param name="itemType">The config item type to lookup by.</param>
        /// <returns>The <see cref="ConfigurationItemPath"/> for requested item type or NULL if the item type is not found.</returns>
        public static ConfigurationItemPath GetConfigurationItemPath(string itemType)
        {
            // Hardware is located in the hardware folder under the system path rather than through
            // a device relation.
            if (itemType == "Hardware")
            {
                var folderType = "HardwareFolder";
                var path = ConfigurationItemPath.CreateFolderPath(ConfigurationItemPath.CreateSystemPath(), folderType);
                return path;
            }

            // First throws if the item type has no relation, so this method never returns null
            // despite what its documentation says.
            var relation = DeviceTypeRelation.Relations.First(r => r.ItemType == itemType);
            var tmpPath = ConfigurationItemPath.CreateFolderPath(relation.GroupType, relation.AllFolderId, relation.FolderType);
            return tmpPath;
        }
    }
}
