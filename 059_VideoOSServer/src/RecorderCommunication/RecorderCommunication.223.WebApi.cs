/*
 * Sends recorder command responses to a web API. TranslateAsync passes a CommonResponseBase to its
 * AcceptAsync, which runs the matching Visit overload. Each overload rejects null, copies the
 * response's Token and any payload into a request model, and awaits the communicator's SendAsync
 * on a fixed route under api/response. An exception response rejected with HTTP 400 is sent again
 * through the error route. TranslateAsync returns false when the response cannot be visited or
 * when the not-supported callback fires, and true otherwise.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.WebApi;

namespace VideoOS.Server.RecorderCommunication
{
    /// <summary>
    /// TranslateAsync builds a new instance on every call, and the instance holds only the
    /// communicator, so nothing carries over between translations.
    /// </summary>
    internal sealed class ResponseTranslator223WebApi : CommonResponseVisitorBaseAsync
    {
        /// <summary>
        /// Assigned once in the constructor. Every Visit overload uses it for its single post, and
        /// the exception fallback uses it for two.
        /// </summary>
        ICommunicator _communicator;

        public ResponseTranslator223WebApi(ICommunicator communicator, Func<ResponseBase,Task> onResponseNotSupported) 
            : base(onResponseNotSupported)
        {
            _communicator = communicator;
        }

        public static async Task<bool> TranslateAsync(ResponseBase response, ICommunicator communicator)
        {
            // The callback below captures this flag, and it is read only after AcceptAsync has
            // been awaited, so a flag set during dispatch reaches the return value.
            bool translationFailed = false;
            CommonResponseBase cr = response as CommonResponseBase;
            if (cr != null)
            {
                // The callback ignores the response it is given, only marks the translation as
                // failed, and returns an already-completed task. Exceptions from a Visit overload
                // or from SendAsync are not caught here, so they reach the caller instead of
                // becoming false.
                await cr.AcceptAsync(new ResponseTranslator223WebApi(communicator, async r =>
                {
                    translationFailed = true;
                    await Task.CompletedTask;
                }));
            }
            else
            {
                // The as cast yields null both for a null response and for any type outside
                // CommonResponseBase. Such input is not visited, nothing is sent and false is
                // returned.
                translationFailed = true;
            }
                        
            // Example: a FailResponse leaves the flag false, so true comes back once its post to
            // api/response/failure completes. True means a handler ran, not that the server
            // accepted the post.
            return !translationFailed;
        }

        #region ICommandResponseVisitor
        
        public override async Task Visit(SuccessResponse response)
        {
            if (response == null)
            {
                throw new ArgumentNullException(nameof(response));
            }

            // Success, failure, timeout and heartbeat all send the same token-only ResponseModel,
            // and only the route differs between them.
            var requestModel = new ResponseModel { Token = response.Token };
            await _communicator.SendAsync("api/response/success", requestModel);
        }

        public override async Task Visit(FailResponse response)
        {
            if (response == null)
            {
                throw new ArgumentNullException(nameof(response));
            }

            var requestModel = new ResponseModel { Token = response.Token };
            await _communicator.SendAsync("api/response/failure", requestModel);
        }

        public override async Task Visit(BoolResponse response)
        {
            if (response == null)
            {
                throw new ArgumentNullException(nameof(response));
            }

            var requestModel = new BoolResponseModel { Token = response.Token, Value = response.Value};
            await _communicator.SendAsync("api/response/bool", requestModel);
        }

        public override async Task Visit(ErrorResponse response)
        {
            if (response == null)
            {
                throw new ArgumentNullException(nameof(response));
            }

            var requestModel = new ErrorResponseModel { Token = response.Token, ErrorCode = response.ErrorCode, Message = response.Message};
            await _communicator.SendAsync("api/response/error", requestModel);
        }

        public override async Task Visit(WarningResponse response)
        {
            if (response == null)
            {
                throw new ArgumentNullException(nameof(response));
            }

            var requestModel = new WarningResponseModel { Token = response.Token, Message = response.Message};
            await _communicator.SendAsync("api/response/warning", requestModel);
        }

        public override async Task Visit(ExceptionResponse response)
        {
            if (response == null)
            {
                throw new ArgumentNullException(nameof(response));
            }

            var requestModel = new ExceptionResponseModel { Token = response.Token, Exception = response.Exception};
            var httpResponse = await _communicator.SendAsync("api/response/exception", requestModel);
            // The property pattern matches only a non-null result whose StatusCode is 400. A null
            // result or any other status ends the handling after this one post.
            if (httpResponse is { StatusCode: System.Net.HttpStatusCode.BadRequest })
            {
                // On a 400 the response is sent again through the ErrorResponse overload, with
                // error code -1, the exception's text and the original token. This makes a second
                // post to api/response/error, and its result is not checked.
                await Visit(new ErrorResponse(-1, response.Exception.ToString()) { Token = response.Token });
            }
        }

        public override async Task Visit(TimeoutResponse response)
        {
            if (response == null)
            {
                throw new ArgumentNullException(nameof(response));
            }

            var requestModel = new ResponseModel { Token = response.Token };
            await _communicator.SendAsync("api/response/timeout", requestModel);
        }

        public override async Task Visit(HeartBeatResponse response)
        {
            if (response == null)
            {
                throw new ArgumentNullException(nameof(response));
            }

            var requestModel = new ResponseModel { Token = response.Token };
            await _communicator.SendAsync("api/response/heartbeat", requestModel);
        }

        public override async Task Visit(QueryDeviceEvidenceLockSizesResponse response)
        {
            if (response == null)
            {
                throw new ArgumentNullException(nameof(response));
            }

            await Task.Run(() => throw new NotImplementedException());
        }

        public override async Task Visit(ProgressResponse response)
        {
            if (response == null)
            {
                throw new ArgumentNullException(nameof(response));
            }

            var requestModel = new VideoOS.Common.Integration.WebApi.Models.Server.ProgressResponseModel{Token = response.Token,  Progress = response.Progress};
            await _communicator.SendAsync("api/response/progress", requestModel);
        }

        public override async Task Visit(FileUploadResponse response)
        {
            if (response == null)
            {
                throw new ArgumentNullException(nameof(response));
            }

            var requestModel = new VideoOS.Common.Integration.WebApi.Models.Server.FileUploadResponseModel{Token = response.Token, StorageId = response.StorageId};
            await _communicator.SendAsync("api/response/fileupload", requestModel);
        }

        public override async Task Visit(FirmwareUpgradeSuccessResponse response)
        {
            if (response == null)
            {
                throw new ArgumentNullException(nameof(response));
            }

            var requestModel = new VideoOS.Common.Integration.WebApi.Models.Server.FirmwareUpgradeSuccessResponseModel { Token = response.Token, NewFirmwareVersion = response.NewFirmwareVersion};
            await _communicator.SendAsync("api/response/firmwareupgradesuccess", requestModel);
        }
        #endregion
    }
}
