/*
 * Converts between platform FQIDs and REST resource paths or resource objects, building on the
 * base communication converter. A path is resolved by parsing its last segment as a Guid and
 * looking that object up through the injected identifier provider. For two- or four-segment paths,
 * the kind that the base class reads from the path must also match the looked-up kind. Resource
 * objects become FQIDs on the configured management server by translating the plural resource name
 * to an item type and then to a kind.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.EventServer.Common.Domain.Items;
using VideoOS.Platform;
using VideoOS.Platform.ConfigurationItems;
using VideoOS.Platform.Proxy.RestApi;
using RestApiCommunication = VideoOS.EventServer.Communication.Rest;

namespace VideoOS.EventServer.Common.Domain.RestResources
{
    public class RestResourceConverter : RestApiCommunication.RestResourceConverter, IRestResourceConverter
    {
        /// <summary>
        /// Only paths of 1, 2 or 4 slash-separated segments are accepted; for example, a path with
        /// one slash splits into 2 segments.
        /// </summary>
        private static readonly HashSet<int> _allowedPartLengths = new() { 1, 2, 4 };

        private readonly IFullyQualifiedIdentifierProvider _typeConverter;
        private readonly NameConvert _nameConvert = new();

        public RestResourceConverter(IFullyQualifiedIdentifierProvider typeConverter)
        {
            _typeConverter = typeConverter;
        }

        public string GetRestResourcePath(FQID deviceFqid)
        {
            if (null == deviceFqid)
                return null;

            return base.GetRestResource(deviceFqid).ToString();
        }

        public FQID GetFQID(string restResourcePath)
        {
            if (string.IsNullOrWhiteSpace(restResourcePath))
                return null;

            string[] restResources = restResourcePath.Split('/');

            if (!_allowedPartLengths.Contains(restResources.Length))
                return null;

            if (!Guid.TryParse(restResources[restResources.Length - 1], out var restObjectGuid))
                return null;

            var fqid = _typeConverter.GetFQID(restObjectGuid);

            if (fqid == null)
                return null;

            // A single bare Guid skips the kind check and returns the looked-up FQID as it is.
            if (restResources.Length != 2 && restResources.Length != 4)
                return fqid;

            bool isFolder = false;
            Guid guid = base.GetKindFromRestResource(restResourcePath, ref isFolder);
            if (guid == Guid.Empty)
                return null;

            if (fqid.Kind != guid)
                return null;

            // A kind mismatch or an unknown kind has already returned null above, so only the
            // folder flag set by the base class is left to decide the folder type.
            fqid.FolderType = isFolder ? FolderType.UserDefined : FolderType.No;
            return fqid;
        }

        public FQID GetFqidGeneric(RestApiCommunication.RestResource restResource)
        {
            if (restResource == null) return null;

            var kind = GetKind(_nameConvert.ResourcePluralToItemType(restResource.Name));

            var itemId = restResource.Id;

            var folderType = FolderType.No;

            // An empty id, or an id equal to the kind itself, marks a system-defined folder and
            // not a single item.
            if (itemId == Guid.Empty || itemId == kind)
                folderType = FolderType.SystemDefined;

            return new FQID(VideoOS.Platform.Configuration.Instance.ServerFQID.ServerId, Guid.Empty, itemId, folderType, kind);
        }

        private static Guid GetKind(string itemType)
        {
            if (Factory.KindToItemType.TryGetFirstKeyByValue(itemType, out var kind))
                return kind;

            // Fallback for plugin kinds: the text left after removing "DRARIVELItem", "DRARIVELKind" and
            // slashes must parse as a Guid, otherwise Guid.Parse throws.
            if (itemType.Contains("DRARIVELItem") || itemType.Contains("DRARIVELKind"))
                return Guid.Parse(itemType.Replace("DRARIVELItem", "").Replace("DRARIVELKind", "").Replace("/", ""));

            return Guid.Empty;
        }
    }

    internal static class DictionaryExtensions
    {
        public static bool TryGetFirstKeyByValue<TKey, TValue>(this Dictionary<TKey, TValue> dict, TValue value,
            out TKey key)
        {
            key = default;
            if (dict == null) return false;
            try
            {
                // First throws when no value matches; the catch turns that into false, with the
                // key left at its default.
                key = dict.First(kvp => kvp.Value.Equals(value)).Key;
                return true;
            }
            catch
            {
                return false;
            }
        }
    }
}
