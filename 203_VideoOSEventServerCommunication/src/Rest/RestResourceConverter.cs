using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using VideoOS.EventServer.Communication.Rest.Client;
using VideoOS.Platform;
using VideoOS.Platform.ConfigurationItems;
using VideoOS.Platform.Proxy.RestApi.ConfigApiRelated;

namespace VideoOS.EventServer.Communication.Rest
{
    /// <summary>
    /// Responsible for conversion between the RestResource type and other VMS types
    /// </summary>
    public class RestResourceConverter : IRestResourceConverter
    {
        internal readonly INameConvert NameConvert = new NameConvert();

        /// <summary>
        /// Convert FQID into RestResource
        /// </summary>
        public RestResource GetRestResource(FQID deviceFqid)
        {
            if (null == deviceFqid)
            {
                return null;
            }

            string vmsItemType;

            // For server items the resource comes from the server type, not the kind; an
            // unrecognised type maps to a "services" resource with the object id.
            if (deviceFqid.Kind == Kind.Server)
            {
                switch (deviceFqid.ServerId?.ServerType)
                {
                    case null:
                        return Unknown(deviceFqid);
                    case "XPCO":
                        // An empty item type is still converted through NameConvert; null means
                        // the kind has no mapping and leads to Unknown.
                        vmsItemType = string.Empty;
                        break;
                    case "XPCORS":
                        vmsItemType = "RecordingServer";
                        break;
                    default:
                        return Source("services", deviceFqid.ObjectId);
                }
            }
            else
            {
                vmsItemType = Factory.GetItemTypeFromKind(deviceFqid.Kind);
            }

            if (vmsItemType == null)
            {
                return Unknown(deviceFqid);
            }

            string type = null;
            try
            {
                // A name missing from NameConvert is not an error here: type stays null and the
                // result falls back to Unknown.
                type = NameConvert.ItemTypeToResourcePlural(vmsItemType);
                // For backward compatible with sample usages of the VideoOS.MobileSDK
                if (vmsItemType == "DRARIVELItem")
                {
                    var drarivelSection = NameConvert.ItemTypeToResourcePlural("DRARIVELKind");
                    // DRARIVEL items get a nested path, for example "<drarivelSection>/<kind guid>/<type>",
                    // which GetKindFromRestResource parses back by splitting on '/'.
                    type = FormattableString.Invariant($"{drarivelSection}/{deviceFqid.Kind}/{type}");
                }
            }
            catch (ResourceNotFoundException)
            {
                // ignored
            }
            if (type == null)
            {
                return Unknown(deviceFqid);
            }

            return Source(type, deviceFqid.ObjectId);
        }

        /// <summary>
        /// Convert RestResource type into FQID
        /// </summary>
        public FQID GetFqid(RestResource restResource)
        {
            if (restResource == null)
            {
                return null;
            }

            var kind = GetKindFromItemType(NameConvert.ResourcePluralToItemType(restResource.Name));
            var objectId = restResource.Id;
            // An empty object id is marked as a system-defined folder rather than a concrete item.
            var folderType = objectId == Guid.Empty ? FolderType.SystemDefined : FolderType.No;
            // The FQID always uses the local configuration's server id, whichever server the
            // resource came from.
            return new FQID(VideoOS.Platform.Configuration.Instance.ServerFQID.ServerId, Guid.Empty, objectId, folderType, kind);
        }

        /// <summary>
        /// Convert restResource path into kind
        /// </summary>
        /// <param name="restResource">Path pointing to a specific resource.</param>
        /// <returns>Converted kind or Guid.Empty when the path does not point to an existing resource (hardware, camera, drarivel, etc.).</returns>
        public Guid GetKindFromRestResource(string restResource)
        {
            if (restResource == null || restResource.Length == 0)
            {
                return Guid.Empty;
            }

            var kind = Guid.Empty;
            var path = restResource.Split('/');
            bool validPath;
            // Two segments, such as "cameras/<id>", map through the item type; longer paths are
            // only accepted in the DRARIVEL form, with the kind as the Guid in the second segment.
            if (path.Length == 2)
            {
                try
                {
                    var vmsItemType = NameConvert.ResourcePluralToItemType(path[0]);
                    if (string.IsNullOrEmpty(vmsItemType))
                    {
                        // Event has the Unknown kind and this mapping does not exist
                        // All works perfectly with itemType="System"
                        vmsItemType = "System";
                    }

                    // Reverse lookup that takes the first kind mapped to the item type; if more
                    // than one kind shares it, the result depends on enumeration order.
                    validPath = Factory.KindToItemType.TryGetFirstKeyByValue(vmsItemType, out kind);
                }
                catch
                {
                    validPath = false;
                }
            }
            else
            {
                string drarivelSection = NameConvert.ItemTypeToResourcePlural("DRARIVELKind");
                string drarivelItem = NameConvert.ItemTypeToResourcePlural("DRARIVELItem");
                // Three or more segments pass only as "<drarivelSection>/<guid>/<drarivelItem>"; a single
                // segment always yields Guid.Empty.
                validPath = path.Length >= 3 && Guid.TryParse(path[1], out kind) && drarivelSection == path[0] && drarivelItem == path[2];
            }

            if (!validPath)
            {
                return Guid.Empty;
            }

            return kind;
        }

        /// <summary>
        /// Convert restResource path into kind, as above; a group path such as "cameraGroups/&lt;id&gt;",
        /// a user-defined folder of items, gives the kind of the items it groups and sets isFolder.
        /// </summary>
        public Guid GetKindFromRestResource(string restResource, ref bool isFolder)
        {
            var kind = GetKindFromRestResource(restResource);
            var path = restResource?.Split('/');
            if (kind != Guid.Empty || path == null || path.Length != 2)
            {
                return kind;
            }

            var itemType = NameConvert.ResourcePluralToItemType(path[0], false);
            if (itemType == null || !itemType.EndsWith("Group", StringComparison.Ordinal) ||
                !Factory.KindToItemType.TryGetFirstKeyByValue(itemType.Substring(0, itemType.Length - "Group".Length), out kind))
            {
                return Guid.Empty;
            }

            isFolder = true;
            return kind;
        }

        /// <summary>
        /// Convert itemType to Kind
        /// </summary>
        private static Guid GetKindFromItemType(string itemType)
        {
            // For backward compatible with sample usages of the VideoOS.MobileSDK 
            var kindToItemType = Factory.KindToItemType;
            // Building the reversed dictionary throws ArgumentException if two kinds map to the
            // same item type; a null itemType also throws here.
            if (kindToItemType.ToDictionary(kvp => kvp.Value, kvp => kvp.Key).TryGetValue(itemType, out Guid kind))
            {
                return kind;
            }

            if (itemType.Contains("DRARIVELItem") || itemType.Contains("DRARIVELKind"))
            {
                // Throws FormatException when what remains after removing the markers and slashes
                // is not a Guid.
                return Guid.Parse(itemType.Replace("DRARIVELItem", "").Replace("DRARIVELKind", "").Replace("/", ""));
            }

            return Guid.Empty;
        }

        /// <summary>
        /// Convert unknowns
        /// </summary>
        protected static RestResource Unknown(FQID fqid)
        {
            // The kind Guid's text is used as the resource name, so an item with no known type
            // still produces a path.
            return Source(fqid.Kind.ToString(), fqid.ObjectId);
        }

        /// <summary>
        /// Convert events
        /// </summary>
        protected static RestResource Source(string resourceName, Guid? sourceId)
        {
            // A missing id gives null rather than a resource with an empty Guid.
            if (!sourceId.HasValue)
            {
                return null;
            }

            return new RestResource()
            {
                Name = resourceName,
                Id = sourceId.Value
            };
        }
    }

    /// <summary>
    /// A class with extension method to get keys from values in a dictionary
    /// </summary>
    /// <remarks>
    /// Getting a key from a value like this makes only sense for 1:1 mappings. That's why only the first match is returned in this case.
    /// The TryGetFirstKeyByValue method was created to make it clear to the caller that it doesn't behave like a normal
    /// TryGetValue method.
    /// </remarks>
    internal static class DictionaryExtensions
    {
        public static bool TryGetFirstKeyByValue<TKey, TValue>(this Dictionary<TKey, TValue> dict, TValue value, out TKey key)
        {
            key = default(TKey);
            if (dict == null)
            {
                return false;
            }

            try
            {
                //only first
                var first = dict.First(kvp => kvp.Value.Equals(value));
                key = first.Key;
                return true;
            }
            catch (Exception ex) when (ex is ArgumentNullException || ex is InvalidOperationException)
            {
                return false;
            }
        }
    }
}
