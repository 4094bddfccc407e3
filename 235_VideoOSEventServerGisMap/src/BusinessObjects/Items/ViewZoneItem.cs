/*
 * Represents a view zone map item stored under the database type name ViewZoneItem and exchanged
 * as ViewZoneMapItemData. The parameterless constructor exists for copying and registers the
 * property map. The constructor taking a data contract always throws, so no view zone can be built
 * from client data. WcfObject turns an existing item back into a contract object through
 * WcfObjectCopyData. Authorization is not decided here: IsAuthorized finds the item named by
 * DependsOnId and returns that item's answer.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using VideoOS.EventServer.GisMap.BusinessObjects.Status;
using VideoOS.GisMapSharedData.CommandExceptions;
using VideoOS.EventServer.GisMap.DB.DataComponent;
using VideoOS.GisMapSharedData;
using VideoOS.GisMapSharedData.DataContracts.Item;
using VideoOS.GisMapSharedData.DataContracts.StringData;
using VideoOS.GisMapSharedData.Utilities;

namespace VideoOS.EventServer.GisMap.BusinessObjects.Items
{
    [DatabaseTypeName("ViewZoneItem")]
    [VideoOS.GisMapSharedData.DataContracts.Attributes.Datagram(typeof(ViewZoneMapItemData))]
    public class ViewZoneItem : Item
    {
        /// <summary>
        /// Empty constructor requied for copying process (and inheritance)
        /// </summary>
        public ViewZoneItem()
        {
            CopyPropertyHelper.AddPropertyMap<ViewZoneItem, ViewZoneMapItemData>();
        }

        /// <summary>
        /// Rejects the data contract object since view zone items are obsolete.  Throw an
        /// ArgumentNullException if the item is null.
        /// </summary>
        public ViewZoneItem(ViewZoneMapItemData item)
            : base(item)
        {
            // The base(item) call has already run when this check happens. A null item gives
            // ArgumentNullException and any other item gives the obsolete-type exception, so this
            // constructor never returns normally.
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }
            throw new MapCommandObsoleteItemTypeException(
                string.Format(System.Globalization.CultureInfo.InvariantCulture, 
                    "Unable to complete operation. Obsolete ViewZone map item passed: {0}, please upgrade your client.", 
                    item.Id));
        }

        /// <summary>
        /// Resolves the item that DependsOnId names. When the parameters carry the NoKnownItems
        /// marker list, the item is read from the database without an authorization check, and a
        /// not-found exception becomes null. Otherwise the first known item with a matching Id is
        /// used, or null if none matches.
        /// </summary>
        private async Task<IItem> LookupDependsOnIdItem(IServiceContainer serviceContainer, ItemAuthorizationParameters parameters)
        {
            if (parameters.KnownItems == ItemAuthorizationParameters.NoKnownItems.KnownItems)
            {
                using (var itemComponent = new ItemComponent(serviceContainer))
                {
                    try
                    {
                        return await itemComponent.QueryItemByItemIdWithoutAuthorizationCheck(DependsOnId);
                    }
                    catch (MapCommandItemNotFoundException)
                    {
                        return null;
                    }
                }
            }
            else
            {
                return parameters.KnownItems.FirstOrDefault(x => x.Id == DependsOnId);
            }
        }

        /// <summary>
        /// Copy this.members -> data
        /// </summary>
        protected override void WcfObjectCopyData(MapItemData item)
        {
            base.WcfObjectCopyData(item);
            var ident = item as ViewZoneMapItemData;
            CopyPropertyHelper.CopyMatchingProperties<ViewZoneItem, ViewZoneMapItemData>(this, ident, true);
        }

        [Property]
        public double FieldOfView { get; set; }

        [Property]
        public double ViewDirection { get; set; }

        [Property]
        public double ViewDepth { get; set; }

        /// <summary>
        /// Id of the item whose authorization IsAuthorized returns for this one.
        /// </summary>
        [DependsOnItemProperty]
        public Guid DependsOnId { get; set; }

        /// <summary>
        /// Copy this.members -> data
        /// </summary>
        public override MapItemData WcfObject
        {
            get
            {
                // A fresh contract object is made on each get. Base fields are copied first, then
                // the properties shared with ViewZoneMapItemData.
                ViewZoneMapItemData item = new ViewZoneMapItemData();
                WcfObjectCopyData(item);
                return item;
            }
        }

        /// <summary>
        /// Determines if this item is authorized for any user id provided.
        /// </summary>
        public override async Task<VideoOS.EventServer.GisMap.Services.Security.Data.AuthorizationType> IsAuthorized(IServiceContainer serviceContainer,
                                                 VideoOS.EventServer.GisMap.Interface.Data.UserId[] userIds, ItemAuthorizationParameters parameters)
        {
            var item = await LookupDependsOnIdItem(serviceContainer, parameters);
            // If the referenced item is missing, the result is Unknown instead of passing the call
            // on.
            if (item == null)
            {
                return VideoOS.EventServer.GisMap.Services.Security.Data.AuthorizationType.Unknown;
            }
            return await item.IsAuthorized(serviceContainer, userIds, parameters);
        }
    }
}
