/*
 * Serves plugin-defined items to callers by reading, listing, saving and deleting them through an
 * IMIPItemComponent, with each path gated by a permission check on the item's kind. Each check
 * resolves the item's DRARIVELKind and builds a security-object path from the item's FQID before
 * asking the security manager service. Listing paths drop items that fail the read check instead
 * of failing the whole call. Requests for the license kind are handled specially: a "License" item
 * is rebuilt from the license document on every call, and a "Registrations" item is refreshed from
 * the feature cache, or built and saved when the store has none. LPR server items come from
 * registered servers rather than the item store, and saves and deletes send change and position
 * notifications after the store call.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Runtime;
using System.Security;
using System.Text;
using VideoOS.Common.Interfaces.Licensing;
using VideoOS.Common.Services;
using VideoOS.Management.Server.ConfigurationApi;
using VideoOS.Platform;
using VideoOS.Platform.Util;
using VideoOS.Utilities.Database;

namespace VideoOS.Management.Server
{
    public class DRARIVELItem : Item
    {
        #region Declarations and constructors

        // License
        private static Guid LicenseKindId = new Guid("E145597A-ECAF-40A1-99E6-14BB9D45A09E");

        /// <summary>
        /// GetItem answers this id with a freshly built license item; GetItems removes a stored
        /// item with this id or the legacy id before appending the rebuilt one.
        /// </summary>
        private static Guid LicensesObjectId = new Guid("B9AFA95A-652B-40A4-981B-F3C7D39BFFDC");

        //Analytics
        private static readonly Guid AnalyticsOptionsId = new Guid("4DE695A0-B30A-4F0F-B25E-EE353528DC02");

        /// <summary>
        /// Change codes passed to NotifyItemChanged; SaveItem chooses Add or Update by whether the
        /// item existed before the save.
        /// </summary>
        private const int ChangeTypeAdd = 0;
        private const int ChangeTypeUpdate = 1;
        private const int ChangeTypeDelete = 2;

        #endregion Declarations and constructors

        #region DRARIVEL Items

        /// <summary>
        /// Returns null only when the id is neither a stored item nor the Registrations id; the
        /// license id path runs no permission check.
        /// </summary>
        internal static Item GetItem(IGeminiRequestContext requestContext, Guid objectId)
        {
            if (objectId == LicensesObjectId)
            {
                using (ILicenseComponent licenseComponent = requestContext.CreateLicenseComponent())
                {
                    // The license component is disposed only after the item has been built from
                    // its document.
                    return ConstructLicenseInformationItem(requestContext, licenseComponent);
                }
            }
            else
            {
                //Note: this GetItem method is used for LicenseKind and ConfigApiKind.
                //We don't have license component for ConfigAPI.
                using (IMIPItemComponent drarivelItemComponent = requestContext.CreateDRARIVELItemComponent())
                {
                    Item item = drarivelItemComponent.QueryItem(objectId);
                    if (item != null)
                    {
                        //Check item and kind level security. (Registrations item doesn't have a DRARIVEL kind instance.)
                        DRARIVELKind kind = DRARIVELKind.GetKind(requestContext, item.FQID.Kind);
                        // Every known kind gets a read check. An item whose kind is unknown is
                        // returned unchecked.
                        if (kind == null)
                        {
                            return item;
                        }

                        // Its returned flag is ignored here, so the check matters only through the
                        // exceptions it raises; the path lambda runs after the kind is resolved,
                        // because the path shape depends on whether the kind has a parent kind.
                        CheckAuthorization(requestContext,
                                                   drarivelKind => FormatSecurityObjectFullPath(item, drarivelKind.ParentKindId != Guid.Empty), item.FQID.Kind, "GENERIC_READ");

                        // bug#184189, 'Method QueryItem() doesn't have license data" in VmoDoApi'
                        // The License info can be updated automatically during long time in GeminiApplication service.
                        if (objectId == DRARIVELItemConfigurationApi.RegistrationsObjectId)
                        {
                            // The stored Registrations item gets its SLC, feature and expiry
                            // properties overwritten from the feature cache on every read; the
                            // refreshed values are not saved back to the store.
                            UpdateLicenseRegistrationItemSystemProperties(requestContext, item);
                        }

                        return item;
                    }

                    if (objectId == DRARIVELItemConfigurationApi.RegistrationsObjectId)
                    {
                        // A missing Registrations item is built, saved to the store and returned,
                        // and this path runs no read check.
                        return ConstructLicenseRegistrationItem(requestContext, drarivelItemComponent);
                    }

                    return null;
                }
            }
        }

        /// <summary>
        /// Result is always filtered by read permission, so callers see only the items of this kind
        /// they may read, in store order.
        /// </summary>
        internal static List<Item> GetItems(IGeminiRequestContext requestContext, Guid kind)
        {
            if (kind == VideoOS.LPR.Common.Constants.LprServerKind)
            {
                // LPR servers are taken from the registered-server list instead of the item store.
                return GetLprServerItems(requestContext);
            }

            using (IMIPItemComponent drarivelItemComponent = requestContext.CreateDRARIVELItemComponent())
            {
                Item[] itemArray = drarivelItemComponent.QueryItemsByKind(kind);

                //Note: for license kind, we need to include Registrations (Config) and License (VMO) items into consistent license kind.
                //      The GetItems() method is VmoDo get license items only, it shouldn't break the expected results.
                if (kind == LicenseKindId)
                {
                    //Quick fix bug#184189, 'Method QueryItem() doesn't have license data" in VmoDoApi'
                    if (itemArray.Length == 0)
                    {
                        // With an empty store the list becomes the single Registrations item,
                        // which is also persisted by ConstructLicenseRegistrationItem.
                        itemArray = new[]
                        {
                            ConstructLicenseRegistrationItem(requestContext, drarivelItemComponent)
                        };
                    }
                    else
                    {
                        // Only the Registrations entry is refreshed; other stored license-kind
                        // items pass through unchanged.
                        Item registrations = itemArray.FirstOrDefault(x => x.FQID.ObjectId == DRARIVELItemConfigurationApi.RegistrationsObjectId);
                        //If SLC in Management server is been changed, EM will update the Registrations item system properties.
                        if (registrations != null)
                        {
                            UpdateLicenseRegistrationItemSystemProperties(requestContext, registrations);
                        }
                    }

                    using (ILicenseComponent licenseComponent = requestContext.CreateLicenseComponent())
                    {
                        List<Item> itemList = itemArray.ToList();
                        // Remove drops only the first stored license item found, matched by the
                        // current or legacy id.
                        Item go = itemList.FirstOrDefault(x => x.FQID.ObjectId == LicensesObjectId || x.FQID.ObjectId == DRARIVELItemConfigurationApi.LegacyLicensesObjectId);
                        if (go != null)
                        {
                            itemList.Remove(go);
                        }

                        // The rebuilt license item is always appended before filtering, so the
                        // license kind lists current license data even when the store holds a
                        // stale copy.
                        itemList.Add(ConstructLicenseInformationItem(requestContext, licenseComponent));
                        itemArray = itemList.ToArray();
                    }
                }

                return FilterPermittedReadItems(requestContext, itemArray);
            }
        }

        /// <summary>
        /// Builds one Item per registered LPR service, using the first address for host and port;
        /// when the server has no name, the item name is the upper-cased host, so a host "lpr-a"
        /// gives "LPR-A".
        /// </summary>
        private static List<Item> GetLprServerItems(IGeminiRequestContext requestContext)
        {
            using (IRegisteredServerComponent registeredServerComponent = requestContext.CreateRegisteredServerComponent())
            {
                List<Item> itemList = new List<Item>();
                foreach (RegisteredServer registeredServer in registeredServerComponent.QueryRegisteredServersByType(ServiceTypes.ServiceType_LicensePlateRecognitionService))
                {
                    // An empty address list or a URL that Uri cannot parse throws here and ends
                    // the whole listing.
                    Uri url = new Uri(registeredServer.Addresses[0].URL);
                    string name = !string.IsNullOrEmpty(registeredServer.Name) ? registeredServer.Name : url.DnsSafeHost.ToUpperInvariant();
                    // The registered server id serves both as the ServerId's id and as the item's
                    // object id, with no parent id.
                    Item lprServer = new Item(new FQID(new ServerId("LPR Server", url.DnsSafeHost, url.Port, registeredServer.IDServer), Guid.Empty, registeredServer.IDServer, FolderType.No, VideoOS.LPR.Common.Constants.LprServerKind), name);
                    lprServer.Properties["Description"] = registeredServer.Description;
                    lprServer.Properties["ServiceData"] = registeredServer.CustomData;
                    itemList.Add(lprServer);
                }

                // LPR items pass the same per-item read check as stored items.
                return FilterPermittedReadItems(requestContext, itemList.ToArray());
            }
        }

        /// <summary>
        /// Children of the given parent are read from the store and filtered by read permission
        /// like GetItems.
        /// </summary>
        internal static List<Item> GetItemsByParent(IGeminiRequestContext requestContext, Guid parentObjectId)
        {
            using (IMIPItemComponent drarivelItemComponent = requestContext.CreateDRARIVELItemComponent())
            {
                Item[] itemArray = drarivelItemComponent.QueryItemsByParent(parentObjectId);
                return FilterPermittedReadItems(requestContext, itemArray);
            }
        }

        /// <summary>
        /// Authorization runs before any store access, so a caller without write permission never
        /// reaches the store; the returned flag is CheckAuthorization's result, not a save status.
        /// </summary>
        internal static bool SaveItem(IGeminiRequestContext requestContext, Item item)
        {
            try
            {
                bool isAdmin = CheckAuthorization(requestContext,
                drarivelKind => FormatSecurityObjectFullPath(item, drarivelKind.ParentKindId != Guid.Empty), item.FQID.Kind, "GENERIC_WRITE");

                using (IMIPItemComponent drarivelItemComponent = requestContext.CreateDRARIVELItemComponent())
                {
                    // Read before the save so the change type and the position comparison can be
                    // based on the prior state.
                    Item oldItem = drarivelItemComponent.QueryItem(item.FQID.ObjectId);

                    drarivelItemComponent.SaveItem(item, requestContext.UserDomainAccountName);
                    NotifyItemChanged(item.FQID, (oldItem != null) ? ChangeTypeUpdate : ChangeTypeAdd);

                    // Position is announced for a new item with a defined point, or for an
                    // existing item whose PositioningInformation compares unequal with != to the
                    // stored one.
                    if (oldItem == null && item.PositioningInformation != null && item.PositioningInformation.IsPointDefined
                        || (oldItem != null && oldItem.PositioningInformation != item.PositioningInformation))
                    {
                        NotifyPositionChanged(item.FQID, item.PositioningInformation);
                    }
                }
                return isAdmin;
            }
            catch (SecurityObjectDoesNotExistException)
            {
                // A missing security object is reported to callers the same way as a denied
                // request.
                throw new UnauthorizedAccessException();
            }
        }

        /// <summary>
        /// Deletes by the caller-supplied item's object id; the notifications use that same
        /// supplied item, not a stored copy.
        /// </summary>
        internal static bool Delete(IGeminiRequestContext requestContext, Item item)
        {
            try
            {
                bool isAdmin = CheckAuthorization(requestContext,
                drarivelKind => FormatSecurityObjectFullPath(item, drarivelKind.ParentKindId != Guid.Empty), item.FQID.Kind, "GENERIC_WRITE");

                using (IMIPItemComponent drarivelItemComponent = requestContext.CreateDRARIVELItemComponent())
                {
                    drarivelItemComponent.DeleteItem(item.FQID.ObjectId);
                    if (item != null)
                    {
                        NotifyItemChanged(item.FQID, ChangeTypeDelete);
                    }

                    if (item != null && item.PositioningInformation != null && item.PositioningInformation.IsPointDefined)
                    {
                        // An empty PositioningInformation tells listeners that the deleted item no
                        // longer has a position.
                        NotifyPositionChanged(item.FQID, new PositioningInformation());
                    }
                }
                return isAdmin;
            }
            catch (SecurityObjectDoesNotExistException)
            {
                throw new UnauthorizedAccessException();
            }
        }

        private static void NotifyPositionChanged(FQID fqid, PositioningInformation newPosition)
        {
            // Both notifiers hand the change to the integration layer and return without a result
            // for the caller to check.
            Management.Server.Integration.TryNotifyServerDrarivelItemPositionChangedAsync(fqid, newPosition);
        }

        private static void NotifyItemChanged(FQID fqid, int changeType)
        {
            Management.Server.Integration.TryNotifyServerDrarivelItemChangedAsync(fqid, changeType);
        }

        #endregion DRARIVEL Items

        #region Security Namespace

        internal static void RegisterSecurityObject(IGeminiRequestContext requestContext, Guid objectClass, string objectId, string parentObjectId)
        {
            // Ids are upper-cased with the invariant culture to match the upper-case paths built
            // by FormatSecurityObjectFullPath; a null id passes through as null.
            requestContext.GetSecurityManagerService().RegisterSecurityObject(requestContext, objectClass, objectId?.ToUpperInvariant(), parentObjectId?.ToUpperInvariant());
        }

        internal static void UnRegisterSecurityObject(IGeminiRequestContext requestContext, Guid objectClass, string objectId)
        {
            requestContext.GetSecurityManagerService().UnregisterSecurityObject(requestContext, objectClass, objectId?.ToUpperInvariant());
        }

        internal static void AddPermissions(IGeminiRequestContext requestContext, Guid objectClass, string objectId,
             string objectName, AccessControlEntry[] permissions)
        {
            requestContext.GetSecurityManagerService().AddPermissions(requestContext, objectClass, objectId?.ToUpperInvariant(), objectName, permissions);
        }

        #endregion Security Namespace

        #region Security

        /// <summary>
        /// Lets callers defer building the security path until the kind is known, because the path
        /// depends on the kind's ParentKindId.
        /// </summary>
        private delegate string FormatSecurityObject(DRARIVELKind drarivelKind);

        /// <summary>
        /// Throws DRARIVELKindNotFoundException for an unknown kind. A kind without a security action
        /// falls back to the administrator test and skips object-level checks.
        /// </summary>
        private static bool CheckAuthorization(IGeminiRequestContext requestContext,
            FormatSecurityObject formatSecurityObject,
            Guid kind,
            string securityAction)
        {
            DRARIVELKind drarivelKind = DRARIVELKind.GetKind(requestContext, kind);
            if (drarivelKind == null)
            {
                throw new DRARIVELKindNotFoundException();
            }

            if (String.IsNullOrEmpty(drarivelKind.SecurityAction))
            {
                return requestContext.GetSecurityManagerService().IsAdministrator(requestContext);
            }
            return CheckAuthorization(requestContext, formatSecurityObject, drarivelKind, securityAction);
        }

        /// <summary>
        /// Returns true only for an ITEM kind with a security action; denial comes from the
        /// security manager calls, and error code 60325 is absorbed, running an application-level
        /// check instead only for OPTION kinds or the analytics options kind.
        /// </summary>
        private static bool CheckAuthorization(IGeminiRequestContext requestContext,
            FormatSecurityObject formatSecurityObject,
            DRARIVELKind drarivelKind,
            string securityAction)
        {
            // "/" applies when a kind has no security action, which happens when
            // FilterPermittedReadItems calls this overload directly.
            string securityObject = String.IsNullOrEmpty(drarivelKind.SecurityAction) ?
                "/" :
                formatSecurityObject.Invoke(drarivelKind);

            bool enableItemCheck = drarivelKind.KindType == "ITEM" && !String.IsNullOrEmpty(drarivelKind.SecurityAction);

            try
            {
                if (drarivelKind.Id != LicenseKindId) //Don't check license security for them
                {
                    requestContext.GetSecurityManagerService().CheckObjectPermission(requestContext, drarivelKind.Id, securityAction, securityObject);
                }
            }
            catch (VmoServerServiceException sscex)
            {
                if (sscex.ErrorCode == 60325)
                {
                    if (drarivelKind.KindType == "OPTION" || drarivelKind.Id == AnalyticsOptionsId)
                    {
                        requestContext.GetSecurityManagerService().CheckApplicationPermission(requestContext, securityAction);
                    }
                }
                else
                {
                    // Any other service error propagates to the caller unchanged.
                    throw;
                }
            }

            return enableItemCheck;
        }

        /// <summary>
        /// Keeps the original order and reuses the last resolved kind while consecutive items share
        /// a kind, so a list grouped by kind costs one lookup per group; items failing with the two
        /// caught exceptions are silently left out, while any other exception aborts the whole
        /// listing.
        /// </summary>
        private static List<Item> FilterPermittedReadItems(IGeminiRequestContext requestContext, Item[] itemArray)
        {
            var items = new List<Item>();

            DRARIVELKind drarivelKind = null;
            foreach (var item in itemArray)
            {
                if ((drarivelKind == null) || (drarivelKind.Id != item.FQID.Kind))
                {
                    drarivelKind = DRARIVELKind.GetKind(requestContext, item.FQID.Kind);
                }
                try
                {
                    CheckAuthorization(requestContext,
                                        k => FormatSecurityObjectFullPath(item, k.ParentKindId != Guid.Empty),
                                        drarivelKind, "GENERIC_READ");
                    items.Add(item);
                }
                catch (UnauthorizedAccessException)
                {

                }
                catch (SecurityObjectDoesNotExistException)
                {

                }
            }

            return items;
        }

        /// <summary>
        /// The parent id is used as the path root only when the item has one and its kind declares
        /// a parent kind; otherwise the kind id is used, so kind K with object O gives "/K/O".
        /// </summary>
        private static string FormatSecurityObjectFullPath(Item item, bool hasParent)
        {
            if ((item.FQID.ParentId != Guid.Empty) && hasParent)
            {
                return FormatSecurityObjectFullPath(item.FQID.ParentId, item.FQID.ObjectId);
            }
            return FormatSecurityObjectFullPath(item.FQID.Kind, item.FQID.ObjectId);
        }

        private static string FormatSecurityObjectFullPath(Guid overallId, Guid objectId)
        {
            // Guid formatting gives lower-case hex, so the whole path is upper-cased to match the
            // upper-case ids registered through RegisterSecurityObject.
            return String.Format(CultureInfo.InvariantCulture, "/{0}/{1}", overallId, objectId).ToUpper(CultureInfo.InvariantCulture);
        }

        #endregion Security

        #region License

        /// <summary>
        /// Builds the license item anew on each call from the current license document; it is never
        /// read from or saved to the item store.
        /// </summary>
        private static Item ConstructLicenseInformationItem(IGeminiRequestContext requestContext,
                                                       ILicenseComponent licenseComponent)
        {
            ILicenseDocument licenseDocument = licenseComponent.QueryLicenseDocument();
            Item item = ConstructEmptyLicenseInformationItem(requestContext);
            // With no license document the property becomes an empty QuadaRo element, so
            // readers always get valid XML.
            if (licenseDocument != null)
            {
                item.Properties[DRARIVELItemConfigurationProperties.Licenses] = licenseDocument.DrarivelPluginLicenseXml;
            }
            else
            {
                //Default null license document( XML tree only) if there is no any plugin registered.(ManagemetServer need to query DRARIVELKind table instead of license document. Otherwise, the license items are ACM items only)
                item.Properties[DRARIVELItemConfigurationProperties.Licenses] = "<QuadaRo />";
            }

            return item;
        }

        private static Item ConstructEmptyLicenseInformationItem(IGeminiRequestContext requestContext)
        {
            // Uses the license ids from DRARIVELItemConfigurationApi and not the private fields above.
            // The item is flagged for encryption.
            return new Item(new FQID(ConstructServerId(requestContext), Guid.Empty, DRARIVELItemConfigurationApi.LicensesObjectId, FolderType.No, DRARIVELItemConfigurationApi.LicenseKindId), "License") { Encrypt = true };
        }

        /// <summary>
        /// Overwrites Features as a comma list with a trailing comma, so features A and B give
        /// "A,B,", and an empty cache gives an empty string; Expire and ProductCode use invariant
        /// formatting so readers can parse them regardless of server culture.
        /// </summary>
        private static void UpdateLicenseRegistrationItemSystemProperties(IGeminiRequestContext requestContext, Item registrationItem)
        {
            registrationItem.Properties["SLC"] = GeminiApplicationCore.FeatureCacheManager.GetSLC(requestContext);
            string environment = GeminiApplicationCore.FeatureCacheManager.GetSLCEnvironment(requestContext);
            //Set the environment only if it is not empty
            if (!String.IsNullOrEmpty(environment))
            {
                registrationItem.Properties["ProductionEnvironment"] = environment;
            }
            var sb = new StringBuilder();
            foreach (string feature in GeminiApplicationCore.FeatureCacheManager.QueryAllFeatureNames(requestContext))
            {
                sb.Append(feature + ",");
            }

            registrationItem.Properties["Features"] = sb.ToString();
            registrationItem.Properties["Expire"] = GeminiApplicationCore.FeatureCacheManager.GetLicenseExpiryDate(requestContext).ToString(CultureInfo.InvariantCulture);
            registrationItem.Properties["ProductCode"] = GeminiApplicationCore.FeatureCacheManager.GetProductCode(requestContext).ToString(CultureInfo.InvariantCulture);

            registrationItem.Properties["ExpirationDates"] = GetExpirationDateProperties(requestContext);
        }

        /// <summary>
        /// Takes only properties whose PropertyType is exactly "ExpirationDate" (ordinal,
        /// case-sensitive), parses values as UTC, skips values that do not parse, and writes
        /// "Name=&lt;GMT time&gt;," for each, keeping the trailing comma.
        /// </summary>
        private static String GetExpirationDateProperties(IGeminiRequestContext requestContext)
        {
            var sb = new StringBuilder();

            foreach (ILicenseProperty expirationDate in GeminiApplicationCore.FeatureCacheManager.QueryAllLicenseProperties(requestContext).Where(p => string.Equals(p.PropertyType, "ExpirationDate", StringComparison.Ordinal)))
            {
                DateTime expDate;
                if (DateTime.TryParse(expirationDate.Value, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out expDate))
                {
                    sb.Append(expirationDate.Name + "=" + TimeConvert.ToGmtString(expDate, false) + ",");
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// Builds, fills, flags for encryption and persists a Registrations item in that order, so
        /// the stored copy already holds the feature-cache values and the encryption flag.
        /// </summary>
        private static Item ConstructLicenseRegistrationItem(IGeminiRequestContext requestContext, IMIPItemComponent drarivelItemComponent)
        {
            Item registrationItem = new Item(new FQID(ConstructServerId(requestContext), Guid.Empty, DRARIVELItemConfigurationApi.RegistrationsObjectId, FolderType.No, DRARIVELItemConfigurationApi.LicenseKindId), "Registrations");
            UpdateLicenseRegistrationItemSystemProperties(requestContext, registrationItem);
            registrationItem.Encrypt = true;
            // Falls back to the "DRARIVELItem" user name when no user is on the request context.
            drarivelItemComponent.SaveItem(registrationItem, requestContext.UserDomainAccountName ?? "DRARIVELItem");

            return registrationItem;
        }

        /// <summary>
        /// An unparseable server id does not fail the call: the trace line is written and
        /// Guid.Empty becomes the ServerId's id.
        /// </summary>
        private static ServerId ConstructServerId(IGeminiRequestContext requestContext)
        {
            Guid serverGuid = Guid.Empty;
            if (!Guid.TryParse(ServerInformation.GetServerInformation(requestContext).Id, out serverGuid))
            {
                Trace.WriteLine("DRARIVELItem: No Mgt Server Id ?");
            }

            ServerId serverId = new ServerId("XPCO", "localhost", 80, serverGuid);
            return serverId;
        }

        #endregion License
    }
}
