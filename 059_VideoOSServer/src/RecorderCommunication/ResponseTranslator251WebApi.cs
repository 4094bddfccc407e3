/*
 * Maps recorder command responses onto Web API posts, one fixed "api/response/..." path per
 * response kind, with the response Token copied into every model. TranslateAsync creates a one-off
 * visitor around the given ICommunicator and calls AcceptAsync, so the response itself selects the
 * Visit overload. If the response is not a CommonResponseBase, or the not-supported callback
 * fires, the method reports false. An exception response that is answered with Bad Request is sent
 * again as an error response.
 */
using System;
using System.Threading.Tasks;
using System.Net;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.WebApi;
using VideoOS.Common.Integration.WebApi.Models.Server;
using ErrorResponseModel = VideoOS.Common.Integration.WebApi.ErrorResponseModel;
using WarningResponseModel = VideoOS.Common.Integration.WebApi.WarningResponseModel;
using ExceptionResponseModel = VideoOS.Common.Integration.WebApi.ExceptionResponseModel;
using BoolResponseModel = VideoOS.Common.Integration.WebApi.BoolResponseModel;
using ResponseModel = VideoOS.Common.Integration.WebApi.ResponseModel;

namespace VideoOS.Server.RecorderCommunication
{
    /// <summary>
    /// Each Visit overload converts one response type and awaits a single send, except the
    /// exception overload, which may send twice.
    /// </summary>
    internal sealed class ResponseTranslator251WebApi : CommonResponseVisitorBaseAsync
    {
        /// <summary>
        /// Assigned only in the constructor; all sends of the instance go through it.
        /// </summary>
        private ICommunicator _communicator;
        public ResponseTranslator251WebApi(ICommunicator communicator, Func<ResponseBase, Task> onResponseNotSupported)
            : base(onResponseNotSupported)
        {
            _communicator = communicator;
        }

        /// <summary>
        /// The result is true unless the response has the wrong base type or the callback passed to
        /// the base visitor ran while AcceptAsync was awaited. Exceptions thrown while sending
        /// propagate out instead of producing false.
        /// </summary>
        public static async Task<bool> TranslateAsync(ResponseBase response, ICommunicator communicator)
        {
            // Captured by the lambda below. It is checked only once AcceptAsync has finished, so
            // only a callback run before then counts.
            bool translationFailed = false;
            if (response is CommonResponseBase commonResponse)
            {
                // do the visit
                await commonResponse.AcceptAsync(new ResponseTranslator251WebApi(communicator, (r) =>
                {
                    translationFailed = true; // the translation failed because visitor callback called -> indicate that as result
                    return Task.CompletedTask;
                }));
            }
            else
                translationFailed = true; // the translation failed because response is not of command base type -> indicate that as result

            // A false flag means success. For example, when a supported type was visited and its
            // send returned, the method returns true.
            return !translationFailed;
        }

        public override async Task Visit(SuccessResponse response)
        {
            // The literal "response" names the parameter; a null argument stops the method before
            // any send. The other overloads repeat this check.
            if (response == null)
                throw new ArgumentNullException("response");
            var respModel = new ResponseModel { Token = response.Token };
            await _communicator.SendAsync("api/response/success", respModel);
        }

        public override async Task Visit(FailResponse response)
        {
            if (response == null)
                throw new ArgumentNullException("response");
            var respModel = new ResponseModel { Token = response.Token };
            await _communicator.SendAsync("api/response/failure", respModel);
        }

        public override async Task Visit(BoolResponse response)
        {
            if (response == null)
                throw new ArgumentNullException("response");
            var respModel = new BoolResponseModel { Token = response.Token, Value = response.Value };
            await _communicator.SendAsync("api/response/bool", respModel);
        }

        public override async Task Visit(ErrorResponse response)
        {
            if (response == null)
                throw new ArgumentNullException("response");
            var respModel = new ErrorResponseModel {Token = response.Token, ErrorCode = response.ErrorCode, Message = response.Message };
            await _communicator.SendAsync("api/response/error", respModel);
        }

        public override async Task Visit(WarningResponse response)
        {
            if (response == null)
                throw new ArgumentNullException("response");
            var respModel = new WarningResponseModel {Token = response.Token, Message = response.Message};
            await _communicator.SendAsync("api/response/warning", respModel);
        }

        public override async Task Visit(ExceptionResponse response)
        {
            if (response == null)
                throw new ArgumentNullException("response");
            var respModel = new ExceptionResponseModel { Token = response.Token, Exception = response.Exception };
            // Only this send's result is inspected, to detect that the server rejected the
            // exception payload.
            var result = await _communicator.SendAsync("api/response/exception", respModel);
            // No fallback when the result is null or carries any status other than BadRequest.
            if (result != null && result.StatusCode == HttpStatusCode.BadRequest)
            {
                // Falls back to an error response with code -1 and the exception's ToString text
                // under the same Token, sent to "api/response/error" via the ErrorResponse
                // overload. The outcome of that send is not checked.
                await Visit(new ErrorResponse(-1, response.Exception.ToString()) { Token = response.Token });
            }
        }

        public override async Task Visit(TimeoutResponse response)
        {
            if (response == null)
                throw new ArgumentNullException("response");
            var respModel = new ResponseModel { Token = response.Token };
            await _communicator.SendAsync("api/response/timeout", respModel);
        }

        public override async Task Visit(HeartBeatResponse response)
        {
            if (response == null)
                throw new ArgumentNullException("response");
            var respModel = new ResponseModel { Token = response.Token };
            await _communicator.SendAsync("api/response/heartbeat", respModel);
        }

        public override async Task Visit(ProgressResponse response)
        {
            if (response == null)
                throw new ArgumentNullException("response");
            var respModel = new ProgressResponseModel { Token = response.Token, Progress = response.Progress };
            await _communicator.SendAsync("api/response/progress", respModel);
        }

        public override async Task Visit(FileUploadResponse response)
        {
            if (response == null)
                throw new ArgumentNullException("response");
            // StorageId is forwarded as is, alongside the Token.
            var respModel = new FileUploadResponseModel { Token = response.Token, StorageId = response.StorageId };
            await _communicator.SendAsync("api/response/fileupload", respModel);
        }

        public override async Task Visit(FirmwareUpgradeSuccessResponse response)
        {
            if (response == null)
                throw new ArgumentNullException("response");
            var respModel = new FirmwareUpgradeSuccessResponseModel { Token = response.Token, NewFirmwareVersion = response.NewFirmwareVersion };
            await _communicator.SendAsync("api/response/firmwareupgradesuccess", respModel);
        }
    }
}
