using System;
using System.Threading.Tasks;
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults;

namespace VideoOS.Mobile.SDK.Portable.Server.Interfaces
{
    /// <summary>
    /// Connection used in async mode
    /// 
    /// future operations can be added as needed
    /// </summary>
    public interface IConnection
    {
        /// <summary>
        /// Asynchronous method to send command
        /// </summary>
        /// <param name="command">Command to execute</param>
        /// <param name="onSuccess">Called if request successful</param>
        /// <param name="onFail">Called if request failed</param>
        /// <param name="address">Alternate address to be used e.g. when adding cameras to organizations</param>
        /// <returns>Async result</returns>
        IAsyncResult SendCommand(Command command, OnResponse<BaseCommandResponse> onSuccess = null, OnResponse<BaseCommandResponse> onFail = null, string address = null);

        /// <summary>
        /// Asynchronous method to send command
        /// </summary>
        /// <param name="command">Command to execute</param>
        /// <param name="onSuccess">Called if request successful</param>
        /// <param name="onFail">Called if request failed</param>
        /// <param name="factoryT">Factory to create T from BaseCommandResponse (for mapping result)</param>
        /// <param name="address">Alternate address to be used e.g. when adding cameras to organizations.</param>
        /// <returns>Async result</returns>
        IAsyncResult SendCommand<T>(Command command, OnResponse<T> onSuccess, OnResponse<T> onFail, Func<BaseCommandResponse,T> factoryT, string address = null) where T : BaseCommandResponse;

        /// <summary>
        /// Process result
        /// </summary>
        /// <param name="iResult">Async result from SendCommand</param>
        /// <param name="timeout">Timeout operation</param>
        /// <returns>Result <see cref="BaseCommandResponse"/></returns>
        BaseCommandResponse ProcessResult(IAsyncResult iResult, TimeSpan timeout);

        /// <summary>
        /// Asynchronous process result using Task
        /// </summary>
        /// <param name="asyncResult">Async result from SendCommand</param>
        /// <param name="timeout">Timeout operation</param>
        /// <returns>Task with results <see cref="BaseCommandResponse"/></returns>
        Task<BaseCommandResponse> ProcessResultTask(IAsyncResult asyncResult, TimeSpan timeout);
    }
}
