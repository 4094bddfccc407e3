/*
 * Exposes create, update, read and delete operations for map items as a WCF service that runs as
 * one shared instance taking concurrent calls. Each public method passes its request, a factory
 * that builds an async handler, and the operation name to ExecuteWithUserValidation from the base
 * class, which invokes the handler with the request and a set of UserId values. Each handler
 * creates its own ItemComponent, turns request keys into IItem business objects through
 * DatagramClassFactory, calls the matching component method, and maps the result into the response
 * contract. No state is shared between calls beyond the ServiceContainer from the base class.
 */
using System;
using System.Linq;
using System.ServiceModel;
using System.Threading.Tasks;
using VideoOS.EventServer.GisMap.BusinessObjects;
using VideoOS.EventServer.GisMap.BusinessObjects.Items;
using VideoOS.EventServer.GisMap.DB.DataComponent;
using VideoOS.EventServer.GisMap.Interface.Data;
using VideoOS.GisMapSharedData.DataContracts;
using VideoOS.GisMapSharedData.DataContracts.Unsupported;
using VideoOS.EventServer.Common.Domain.Diagnostics;

namespace VideoOS.EventServer.GisMap.WebService
{
    /// <summary>
    /// This object contains the implementations of the server methods used by the Smart Client.
    /// Basic validation of the input parameters should be done here.  Any specific validation of the data
    /// that goes beyond this should be delegated to methods within the object model.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple,
        UseSynchronizationContext = false)]
    public class GisItemCommand : GisCommandBase, IGisItemCommand
    {
        /// <summary>
        /// Passes both dependencies straight to GisCommandBase, which exposes ServiceContainer to
        /// the handlers below; the counter is not used directly in this class.
        /// </summary>
        public GisItemCommand(IServiceContainer serviceContainer, IPerformanceCounter mapRequestsPerSec) : 
            base(serviceContainer, mapRequestsPerSec)
        {
        }

        /// <summary>
        /// Adds one item and returns only the unsupported data found in the request, with no
        /// identifier.
        /// </summary>
        public async Task<AddItemResp> AddItem(AddItemParams parameters)
        {
            // The lambda returns the handler rather than being it, so the base class decides
            // whether and when the handler is built and run.
            return
            await ExecuteWithUserValidation<AddItemParams, AddItemResp>
                (parameters, () =>
                {
                    return
                        async (AddItemParams param, UserId[] userIds) =>

                        {
                            // Runs before the business object is built; its findings are returned
                            // only if the add completes, because an exception from the component
                            // skips the response.
                            var unsupportedData = CheckForUnsupportedData(string.Empty, Guid.Empty, param);
                            // The wire-level key is converted into an IItem business object, which
                            // is what ItemComponent works with.
                            IItem mapItem = DatagramClassFactory<IItem>.CreateBusinessObject(param.Key);
                            // A fresh component per call suits the single-instance, multi-threaded
                            // service behaviour, and the using block disposes it even when the add
                            // throws.
                            using (ItemComponent itemComponent = new ItemComponent(ServiceContainer))
                            {
                                // The UserId values from the base class go along with the item, so
                                // the component can apply them to the write.
                                await itemComponent.AddItem(
                                    userIds,
                                    mapItem);
                                return
                                    new AddItemResp
                                    {
                                        UnsupportedData = unsupportedData.ToArray()
                                    };
                            }
                        };
                }, "AddItem");
        }

        /// <summary>
        /// Batch form of AddItem that takes every key in param.Keys and adds them in one component
        /// call.
        /// </summary>
        public async Task<AddItemsResp> AddItems(AddItemsParams parameters)
        {
            return await ExecuteWithUserValidation<AddItemsParams, AddItemsResp>(parameters, () =>
                {
                    return
                        async (AddItemsParams param, UserId[] userIds) =>
                        {
                            var unsupportedData = CheckForUnsupportedData(string.Empty, Guid.Empty, param);
                            // Select is deferred, so CreateBusinessObject runs only as
                            // ItemComponent enumerates mapItems, which happens inside the using
                            // block; an empty Keys collection yields an empty sequence.
                            var mapItems = param.Keys.Select(x => DatagramClassFactory<IItem>.CreateBusinessObject(x));
                            using (ItemComponent itemComponent = new ItemComponent(ServiceContainer))
                            {
                                // The items are added through one AddItems call instead of one
                                // AddItem call per key.
                                await itemComponent.AddItems(
                                    userIds,
                                    mapItems);
                                return
                                    new AddItemsResp
                                    {
                                        UnsupportedData = unsupportedData.ToArray()
                                    };
                            }
                        };
                }, "AddItems");
        }

        /// <summary>
        /// Unlike AddItem, the response carries the Id that ItemComponent reports for the updated
        /// item, together with any unsupported data.
        /// </summary>
        public async Task<UpdateItemResp> UpdateItem(UpdateItemParams parameters)
        {
            return
            await ExecuteWithUserValidation<UpdateItemParams, UpdateItemResp>
                (parameters, () =>
                {
                    return
                        async (UpdateItemParams param, UserId[] userIds) =>
                        {
                            var unsupportedData = CheckForUnsupportedData(string.Empty, Guid.Empty, param);
                            IItem mapItem = DatagramClassFactory<IItem>.CreateBusinessObject(param.Key);
                            using (ItemComponent itemComponent = new ItemComponent(ServiceContainer))
                            {
                                // The returned id is passed unchanged into the response.
                                var id = await itemComponent.UpdateItem(
                                    userIds,
                                    mapItem);
                                return
                                    new UpdateItemResp
                                    {
                                        Id = id,
                                        UnsupportedData = unsupportedData.ToArray()
                                    };
                            }
                        };
                }, "UpdateItem");
        }

        /// <summary>
        /// Batch update that returns one id list from the component plus the unsupported data found
        /// in the whole request.
        /// </summary>
        public async Task<UpdateItemsResp> UpdateItems(UpdateItemsParams parameters)
        {
            return await ExecuteWithUserValidation<UpdateItemsParams, UpdateItemsResp>(parameters, () =>
                {
                    return
                        async (UpdateItemsParams param, UserId[] userIds) =>
                        {
                            var unsupportedData = CheckForUnsupportedData(string.Empty, Guid.Empty, param);
                            // As in AddItems, the business objects are created lazily while
                            // UpdateItems enumerates this sequence.
                            var mapItems = param.Keys.Select(x => DatagramClassFactory<IItem>.CreateBusinessObject(x));
                            using (ItemComponent itemComponent = new ItemComponent(ServiceContainer))
                            {
                                var ids = await itemComponent.UpdateItems(
                                    userIds,
                                    mapItems);
                                // ToArray runs inside the using block, so any lazily produced ids
                                // are read before the component is disposed.
                                return
                                    new UpdateItemsResp
                                    {
                                        Ids = ids.ToArray(),
                                        UnsupportedData = unsupportedData.ToArray()
                                    };
                            }
                        };
                }, "UpdateItems");
        }

        /// <summary>
        /// Looks up a single item by its key and returns its contract form.
        /// </summary>
        public async Task<GetItemResp> GetItem(GetItemParams parameters)
        {
            return
            await ExecuteWithUserValidation<GetItemParams, GetItemResp>
                (parameters, () =>
                {
                    return
                        async (GetItemParams param, UserId[] userIds) =>
                        {
                            using (ItemComponent itemComponent = new ItemComponent(ServiceContainer))
                            {
                                var item =
                                    await itemComponent.QueryItemByItemId(
                                        userIds,
                                        param.Key);
                                // When QueryItemByItemId yields null, the null-conditional leaves
                                // Item null instead of throwing, so a missing item comes back as
                                // an empty response.
                                return
                                    new GetItemResp
                                    {
                                        Item = item?.WcfObject
                                    };
                            }
                        };
                }, "GetItem");
        }

        /// <summary>
        /// Returns every item that ItemComponent reports for the given layer.
        /// </summary>
        public async Task<GetItemsByLayerResp> GetItemsByLayer(GetItemsByLayerParams parameters)
        {
            return
            await ExecuteWithUserValidation<GetItemsByLayerParams, GetItemsByLayerResp>
                (parameters, () =>
                {
                    return
                        async (GetItemsByLayerParams param, UserId[] userIds) =>
                        {
                            using (ItemComponent itemComponent = new ItemComponent(ServiceContainer))
                            {
                                // Only the Id of the layer key is passed on; a request with a null
                                // Key fails here with a NullReferenceException inside the handler.
                                var itemDatatypes =
                                    await itemComponent.QueryItemsByLayerId(userIds, param.Key.Id);

                                // Each business object is mapped to its WcfObject, and ToArray
                                // materialises the list before the component is disposed; a layer
                                // with no items produces an empty array.
                                var mapItemData = itemDatatypes.Select(x => x.WcfObject).ToArray();
                                return
                                    new GetItemsByLayerResp
                                    {
                                        Items = mapItemData
                                    };
                            }
                        };
                }, "GetItemsByLayer");
        }

        /// <summary>
        /// Deletes one item by key and echoes back the Id reported by the component.
        /// </summary>
        public async Task<DeleteItemResp> DeleteItem(DeleteItemParams parameters)
        {
            return
            await ExecuteWithUserValidation<DeleteItemParams, DeleteItemResp>
                (parameters, () =>
                {
                    return
                        async (DeleteItemParams param, UserId[] userIds) =>
                        {
                            using (ItemComponent itemComponent = new ItemComponent(ServiceContainer))
                            {
                                // The key goes to the component as it is; no business object is
                                // built for deletes, and no unsupported-data check is made.
                                var id = await
                                    itemComponent.DeleteItemByItemId(
                                        userIds,
                                        param.Key);
                                return
                                    new DeleteItemResp
                                    {
                                        Id = id
                                    };
                            }
                        };
                }, "DeleteItem");
        }

        /// <summary>
        /// Batch delete over param.Keys that returns the ids reported by the component.
        /// </summary>
        public async Task<DeleteItemsResp> DeleteItems(DeleteItemsParams parameters)
        {
            return
            await ExecuteWithUserValidation<DeleteItemsParams, DeleteItemsResp>
                (parameters, () =>
                {
                    return
                        async (DeleteItemsParams param, UserId[] userIds) =>
                        {
                            using (ItemComponent itemComponent = new ItemComponent(ServiceContainer))
                            {
                                // The whole key collection is handed over at once, so the
                                // component decides how the deletes are grouped.
                                var ids = await
                                    itemComponent.DeleteItemsByItemIds(
                                        userIds,
                                        param.Keys);
                                // The ids are copied into an array while the component is still
                                // alive, matching the response contract's Ids array.
                                return
                                    new DeleteItemsResp
                                    {
                                        Ids = ids.ToArray()
                                    };
                            }
                        };
                }, "DeleteItems");
        }
    }
}
