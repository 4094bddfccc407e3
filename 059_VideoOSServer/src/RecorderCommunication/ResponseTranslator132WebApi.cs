/*
 * Sends a server response to a recorder's web API. TranslateAsync runs this visitor on a
 * CommonResponseBase. Each Visit overload copies the response token, plus any value, message or
 * error code, into a model and sends it to its own api/response path through the given
 * communicator. TranslateAsync returns false for a response that is not a CommonResponseBase, or
 * when the visitor calls the not-supported callback.
 */
using System;
using System.Threading.Tasks;

using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.WebApi;

namespace VideoOS.Server.RecorderCommunication
{
    /// <summary>
    /// This class is an attempt to separate the relevant logic from class
    /// RecorderEntry261WebApi.
    /// </summary>
    internal sealed class ResponseTranslator132WebApi : CommonResponseVisitorBaseAsync
    {
        /// <summary>
        /// Supplied by the caller. This class never disposes it.
        /// </summary>
        private VideoOS.Common.Integration.ICommunicator _communicator;

        public ResponseTranslator132WebApi(VideoOS.Common.Integration.ICommunicator communicator, Func<ResponseBase, Task> onResponseNotSupported)
            : base(onResponseNotSupported)
        {
            _communicator = communicator;
        }

        /// <summary>
        /// Translate the response into a number of web calls and responses.
        /// </summary>
        /// <param name="response"></param>
        /// <param name="communicator"></param>
        /// <returns></returns>
        public static async Task<bool> TranslateAsync(ResponseBase response, VideoOS.Common.Integration.ICommunicator communicator)
        {
            // Captured by the lambda below, so a call to the not-supported callback during
            // visiting turns the result to false.
            bool translationFailed = false;

            if (response is CommonResponseBase commonResponse)
            {
                // Let inner visitor send response if applicable.
                await commonResponse.AcceptAsync(new ResponseTranslator132WebApi(communicator, async r => { translationFailed = true; await Task.CompletedTask; }));
            }
            else
            {
                // Unknown or unsupported response class.
                translationFailed = true;
            }

            return (translationFailed == false);
        }

        public override async Task Visit(SuccessResponse response)
        {
            // Each Visit throws ArgumentNullException on a null response before anything is sent.
            if (response == null)
                throw new ArgumentNullException(nameof(response));
            // Success, timeout and heartbeat send only the token, each to a different path.
            var responseModel = new ResponseModel() { Token = response.Token };

            await _communicator.SendAsync("api/response/success", responseModel);
        }

        public override async Task Visit(FailResponse response)
        {
            if (response == null)
                throw new ArgumentNullException(nameof(response));
            var responseModel = new ResponseModel() { Token = response.Token };

            await _communicator.SendAsync("api/response/failure", responseModel);
        }

        public override async Task Visit(BoolResponse response)
        {
            if (response == null)
                throw new ArgumentNullException(nameof(response));
            var responseModel = new BoolResponseModel() { Token = response.Token, Value = response.Value };

            await _communicator.SendAsync("api/response/bool", responseModel);
        }

        public override async Task Visit(ErrorResponse response)
        {
            if (response == null)
                throw new ArgumentNullException(nameof(response));
            var responseModel = new ErrorResponseModel() { Token = response.Token, ErrorCode = response.ErrorCode, Message = response.Message };

            await _communicator.SendAsync("api/response/error", responseModel);
        }

        public override async Task Visit(WarningResponse response)
        {
            if (response == null)
                throw new ArgumentNullException(nameof(response));
            var responseModel = new WarningResponseModel() { Token = response.Token, Message = response.Message };

            await _communicator.SendAsync("api/response/warning", responseModel);
        }

        public override async Task Visit(ExceptionResponse response)
        {
            if (response == null)
                throw new ArgumentNullException(nameof(response));
            var responseModel = new ExceptionResponseModel() { Token = response.Token, Exception = response.Exception };

            // The HTTP reply is kept so its status can be checked. A null reply skips the
            // fallback.
            var httpResponseMessage = await _communicator.SendAsync("api/response/exception", responseModel);
            // When the recorder rejects the exception model with BadRequest, the same token is
            // sent again as an ErrorResponse. It carries error code -1 and the exception's
            // ToString() text, and goes through Visit(ErrorResponse) to api/response/error.
            if (httpResponseMessage?.StatusCode == System.Net.HttpStatusCode.BadRequest)
            {
                // Fallback to send response as general error.
                await Visit(new ErrorResponse(-1, response.Exception.ToString()) { Token = response.Token });
            }
        }

        public override async Task Visit(TimeoutResponse response)
        {
            if (response == null)
                throw new ArgumentNullException(nameof(response));
            var responseModel = new ResponseModel() { Token = response.Token };

            await _communicator.SendAsync("api/response/timeout", responseModel);
        }

        public override async Task Visit(HeartBeatResponse response)
        {
            if (response == null)
                throw new ArgumentNullException(nameof(response));
            var responseModel = new ResponseModel() { Token = response.Token };

            await _communicator.SendAsync("api/response/heartbeat", responseModel);
        }

    }
}
