/*
 * The shared base for GIS item service clients. Each item operation (add, update, get, get by
 * layer, delete, singly or in batches) comes in a sync and an async form. Each form hands a small
 * delegate to CallWithRetry or CallWithRetryAsync from AbstractClient. The base supplies the
 * GisItemCommandClient, and the delegate binds the request parameters to it. Subclasses choose the
 * security mode, message encoding and how the WCF client is built.
 */
using System;
using System.Threading.Tasks;

using VideoOS.GisMapCommunication.Item.Client;
using VideoOS.GisMapSharedData.DataContracts;
using VideoOS.Platform;

namespace VideoOS.GisMapCommunication.Item
{
    public abstract class ItemClientBase : AbstractClient<GisItemCommandClient, IGisItemCommand>, IItemClient
    {
        protected ItemClientBase(ServerId serverId, TimeSpan requestTimeout, Uri uri) : base(serverId, requestTimeout, uri) { }

        /// <summary>
        /// This name is also what ItemClientToken passes to CreateSpnIdentity.
        /// </summary>
        protected override string Name => "GisItemService";

        /// <summary>
        /// Adds nothing beyond base disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        #region Async - IItemClient

        public async Task<AddItemResp> AddItemAsync(AddItemParams parameters)
        {
            // The outer lambda receives the client chosen by the base and returns a function that
            // starts the call, so the call runs on whatever client instance the base passes in.
            // ConfigureAwait(false) keeps both awaits from resuming on the caller's
            // synchronization context.
            return await CallWithRetryAsync<AddItemResp>(client => async () =>
                await client.AddItemAsync(parameters).ConfigureAwait(false)).ConfigureAwait(false);
        }

        public async Task<AddItemsResp> AddItemsAsync(AddItemsParams parameters)
        {
            return await CallWithRetryAsync<AddItemsResp>(client => async () =>
                await client.AddItemsAsync(parameters).ConfigureAwait(false)).ConfigureAwait(false);
        }

        public async Task<UpdateItemResp> UpdateItemAsync(UpdateItemParams parameters)
        {
            return await CallWithRetryAsync<UpdateItemResp>(client => async () =>
                await client.UpdateItemAsync(parameters).ConfigureAwait(false)).ConfigureAwait(false);
        }

        public async Task<UpdateItemsResp> UpdateItemsAsync(UpdateItemsParams parameters)
        {
            return await CallWithRetryAsync<UpdateItemsResp>(client => async () =>
                await client.UpdateItemsAsync(parameters).ConfigureAwait(false)).ConfigureAwait(false);
        }

        public async Task<GetItemResp> GetItemAsync(GetItemParams parameters)
        {
            return await CallWithRetryAsync<GetItemResp>(client => async () =>
                await client.GetItemAsync(parameters).ConfigureAwait(false)).ConfigureAwait(false);
        }

        public async Task<GetItemsByLayerResp> GetItemsByLayerAsync(GetItemsByLayerParams parameters)
        {
            return await CallWithRetryAsync<GetItemsByLayerResp>(client => async () =>
                await client.GetItemsByLayerAsync(parameters).ConfigureAwait(false)).ConfigureAwait(false);
        }

        public async Task<DeleteItemResp> DeleteItemAsync(DeleteItemParams parameters)
        {
            return await CallWithRetryAsync<DeleteItemResp>(client => async () =>
                await client.DeleteItemAsync(parameters).ConfigureAwait(false)).ConfigureAwait(false);
        }

        public async Task<DeleteItemsResp> DeleteItemsAsync(DeleteItemsParams parameters)
        {
            return await CallWithRetryAsync<DeleteItemsResp>(client => async () =>
                await client.DeleteItemsAsync(parameters).ConfigureAwait(false)).ConfigureAwait(false);
        }

        #endregion Async - IItemClient

        #region Sync - IItemClient

        public AddItemResp AddItem(AddItemParams parameters)
        {
            // The sync form follows the same pattern: the base passes a client, and the returned
            // function makes the blocking call.
            return CallWithRetry<AddItemResp>(client => () => client.AddItem(parameters));
        }

        public AddItemsResp AddItems(AddItemsParams parameters)
        {
            return CallWithRetry<AddItemsResp>(client => () => client.AddItems(parameters));
        }

        public UpdateItemResp UpdateItem(UpdateItemParams parameters)
        {
            return CallWithRetry<UpdateItemResp>(client => () => client.UpdateItem(parameters));
        }

        public UpdateItemsResp UpdateItems(UpdateItemsParams parameters)
        {
            return CallWithRetry<UpdateItemsResp>(client => () => client.UpdateItems(parameters));
        }

        public GetItemResp GetItem(GetItemParams parameters)
        {
            return CallWithRetry<GetItemResp>(client => () => client.GetItem(parameters));
        }

        public GetItemsByLayerResp GetItemsByLayer(GetItemsByLayerParams parameters)
        {
            return CallWithRetry<GetItemsByLayerResp>(client => () => client.GetItemsByLayer(parameters));
        }

        public DeleteItemResp DeleteItem(DeleteItemParams parameters)
        {
            return CallWithRetry<DeleteItemResp>(client => () => client.DeleteItem(parameters));
        }

        public DeleteItemsResp DeleteItems(DeleteItemsParams parameters)
        {
            return CallWithRetry<DeleteItemsResp>(client => () => client.DeleteItems(parameters));
        }

        #endregion Sync - IItemClient
    }
}
