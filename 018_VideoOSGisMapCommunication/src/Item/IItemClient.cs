/*
 * Declares a client for item operations, each taking a params object and returning a matching
 * response object. Every operation comes in a Task-returning asynchronous form and a synchronous
 * form. The interface extends IClientBase and IDisposable, so an instance can be released with
 * Dispose or a using block.
 */
using VideoOS.GisMapSharedData.DataContracts;

namespace VideoOS.GisMapCommunication.Item
{
    public interface IItemClient : IClientBase, System.IDisposable
    {
        /// <summary>
        /// Each of these eight asynchronous methods has a synchronous counterpart below with the
        /// same params and response types.
        /// </summary>
        System.Threading.Tasks.Task<AddItemResp> AddItemAsync(AddItemParams parameters);
        System.Threading.Tasks.Task<AddItemsResp> AddItemsAsync(AddItemsParams parameters);
        System.Threading.Tasks.Task<UpdateItemResp> UpdateItemAsync(UpdateItemParams parameters);
        System.Threading.Tasks.Task<UpdateItemsResp> UpdateItemsAsync(UpdateItemsParams parameters);
        System.Threading.Tasks.Task<GetItemResp> GetItemAsync(GetItemParams parameters);
        System.Threading.Tasks.Task<GetItemsByLayerResp> GetItemsByLayerAsync(GetItemsByLayerParams parameters);
        System.Threading.Tasks.Task<DeleteItemResp> DeleteItemAsync(DeleteItemParams parameters);
        System.Threading.Tasks.Task<DeleteItemsResp> DeleteItemsAsync(DeleteItemsParams parameters);

        /// <summary>
        /// These synchronous forms return the response directly rather than wrapped in a Task.
        /// </summary>
        AddItemResp AddItem(AddItemParams parameters);
        AddItemsResp AddItems(AddItemsParams parameters);
        UpdateItemResp UpdateItem(UpdateItemParams parameters);
        UpdateItemsResp UpdateItems(UpdateItemsParams parameters);
        GetItemResp GetItem(GetItemParams parameters);
        GetItemsByLayerResp GetItemsByLayer(GetItemsByLayerParams parameters);
        DeleteItemResp DeleteItem(DeleteItemParams parameters);
        DeleteItemsResp DeleteItems(DeleteItemsParams parameters);
    }
}
