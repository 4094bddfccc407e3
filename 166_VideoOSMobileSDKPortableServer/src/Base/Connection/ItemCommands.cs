/*
 * Requests the server's item list in three calling styles over one shared connection. The callback
 * form builds a GetItems command from the item parameters and sends it. The blocking and awaitable
 * forms call the callback form without callbacks, pass the returned handle and timeout to the
 * connection, and wrap the base response they get back in a GetAllItemsResponse.
 */
using System;
using System.Threading.Tasks;
using VideoOS.Mobile.Portable;
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults;
using VideoOS.Mobile.SDK.Portable.Server.Interfaces;

namespace VideoOS.Mobile.SDK.Portable.Server.Base.Connection
{
    public class ItemCommands : IItemsSync, IItemsAsync, IItemsAwait
    {
        private readonly IConnection _connection;

        public ItemCommands(IConnection connection)
        {
            _connection = connection;
        }

        public GetAllItemsResponse GetItems(ItemParams itemParams, TimeSpan timeout)
        {
            // Sent with no callbacks; the outcome comes only from handing this handle to
            // ProcessResult with the timeout.
            var itemsResult = GetItems(itemParams);
            return new GetAllItemsResponse(_connection.ProcessResult(itemsResult, timeout));
        }

        public IAsyncResult GetItems(ItemParams itemParams, OnResponse<GetAllItemsResponse> onSuccess = null,
            OnResponse<GetAllItemsResponse> onFail = null)
        {
            var command = new Command();

            command.SetCommandKind(Command.CommandKinds.GetItems);
            itemParams.ConvertToCommand(ref command);            
                       
            // The lambda tells the connection how to turn a raw response into the typed response
            // given to onSuccess or onFail.
            return _connection.SendCommand(command, onSuccess, onFail,
                response => new GetAllItemsResponse(response));
        }

        public async Task<GetAllItemsResponse> GetItemsAsync(ItemParams itemParams, TimeSpan timeout)
        {
            // Same send as the blocking overload, but the result is awaited through
            // ProcessResultTask instead of ProcessResult.
            var itemsResult = GetItems(itemParams);
            var result = new GetAllItemsResponse(await _connection.ProcessResultTask(itemsResult, timeout));
            return result;
        }

    }
}
