/*
 * Turns recorder command responses into Web API calls. Each supported response kind is copied into
 * a matching model that carries its Token, then sent through an ICommunicator to a fixed
 * "api/response/..." path. TranslateAsync is the entry point: it builds a fresh visitor for each
 * call and lets the response pick its own Visit overload through AcceptAsync. A captured flag
 * records whether the not-supported callback ran, and that turns into a false result. Exception
 * responses are sent a second time as error responses when the first send comes back with Bad
 * Request.
 */
using System;
using System.Threading.Tasks;
using System.Net;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.WebApi;
using VideoOS.Common.Integration.WebApi.Models;
using VideoOS.Common.Integration.WebApi.Models.Server;
using ErrorResponseModel = VideoOS.Common.Integration.WebApi.ErrorResponseModel;
using WarningResponseModel = VideoOS.Common.Integration.WebApi.WarningResponseModel;
using ExceptionResponseModel = VideoOS.Common.Integration.WebApi.ExceptionResponseModel;
using BoolResponseModel = VideoOS.Common.Integration.WebApi.BoolResponseModel;
using ResponseModel = VideoOS.Common.Integration.WebApi.ResponseModel;

namespace VideoOS.Server.RecorderCommunication
{
    /// <summary>
    /// Visitor over CommonResponseBase types. Each Visit overload awaits one send, or two in the
    /// exception fallback case.
    /// </summary>
    internal sealed class ResponseTranslator242WebApi : CommonResponseVisitorBaseAsync
    {
        /// <summary>
        /// Set once in the constructor and shared by every Visit overload of the instance.
        /// </summary>
        private ICommunicator _communicator;
        public ResponseTranslator242WebApi(ICommunicator communicator, Func<ResponseBase, Task> onResponseNotSupported)
            : base(onResponseNotSupported)
        {
            _communicator = communicator;
        }

        /// <summary>
        /// Returns false when the response is not a CommonResponseBase or when the not-supported
        /// callback ran during AcceptAsync; otherwise it returns true. Errors thrown by SendAsync
        /// are not caught here, so they reach the caller as exceptions rather than as a false
        /// result.
        /// </summary>
        public static async Task<bool> TranslateAsync(ResponseBase response, ICommunicator communicator)
        {
            // The lambda below writes this flag through closure capture. It is only read after
            // AcceptAsync completes, so a callback that runs later would not change the result.
            bool translationFailed = false;
            if (response is CommonResponseBase commonResponse)
            {
                // do the visit
                await commonResponse.AcceptAsync(new ResponseTranslator242WebApi(communicator, (r) =>
                {
                    translationFailed = true; // the translation failed because visitor callback called -> indicate that as result
                    return Task.CompletedTask;
                }));
            }
            else
                translationFailed = true; // the translation failed because response is not of command base type -> indicate that as result

            // Inverted so the caller gets a success flag. For example, a plain ResponseBase that
            // is not a CommonResponseBase returns false without any send.
            return !translationFailed;
        }

        public override async Task Visit(SuccessResponse response)
        {
            // The null check comes before any send, so a null response throws
            // ArgumentNullException and nothing reaches the communicator. Every overload below
            // does the same.
            if (response == null)
                throw new ArgumentNullException(nameof(response));
            var respModel = new ResponseModel { Token = response.Token };
            await _communicator.SendAsync("api/response/success", respModel);
        }

        public override async Task Visit(FailResponse response)
        {
            if (response == null)
                throw new ArgumentNullException(nameof(response));
            var respModel = new ResponseModel { Token = response.Token };
            await _communicator.SendAsync("api/response/failure", respModel);
        }

        public override async Task Visit(BoolResponse response)
        {
            if (response == null)
                throw new ArgumentNullException(nameof(response));
            var respModel = new BoolResponseModel { Token = response.Token, Value = response.Value };
            await _communicator.SendAsync("api/response/bool", respModel);
        }

        public override async Task Visit(ErrorResponse response)
        {
            if (response == null)
                throw new ArgumentNullException(nameof(response));
            var respModel = new ErrorResponseModel {Token = response.Token, ErrorCode = response.ErrorCode, Message = response.Message };
            await _communicator.SendAsync("api/response/error", respModel);
        }

        public override async Task Visit(WarningResponse response)
        {
            if (response == null)
                throw new ArgumentNullException(nameof(response));
            var respModel = new WarningResponseModel {Token = response.Token, Message = response.Message};
            await _communicator.SendAsync("api/response/warning", respModel);
        }

        public override async Task Visit(ExceptionResponse response)
        {
            if (response == null)
                throw new ArgumentNullException(nameof(response));
            var respModel = new ExceptionResponseModel { Token = response.Token, Exception = response.Exception };
            // Only this overload keeps the send result, to detect that the exception payload was
            // rejected. The other overloads ignore it.
            var result = await _communicator.SendAsync("api/response/exception", respModel);
            // A null result, or any status other than BadRequest, ends the method with no
            // fallback.
            if (result != null && result.StatusCode == HttpStatusCode.BadRequest)
            {
                // Resends as an error response with code -1, the exception's ToString text and the
                // same Token, routed through Visit(ErrorResponse) to "api/response/error". That
                // result is not checked, so there is no further retry.
                await Visit(new ErrorResponse(-1, response.Exception.ToString()) { Token = response.Token });
            }
        }

        public override async Task Visit(TimeoutResponse response)
        {
            if (response == null)
                throw new ArgumentNullException(nameof(response));
            var respModel = new ResponseModel { Token = response.Token };
            await _communicator.SendAsync("api/response/timeout", respModel);
        }

        public override async Task Visit(HeartBeatResponse response)
        {
            if (response == null)
                throw new ArgumentNullException(nameof(response));
            var respModel = new ResponseModel { Token = response.Token };
            await _communicator.SendAsync("api/response/heartbeat", respModel);
        }

        public override async Task Visit(ProgressResponse response)
        {
            if (response == null)
                throw new ArgumentNullException(nameof(response));
            // Progress is passed through unchanged; no range check is made here.
            var respModel = new ProgressResponseModel { Token = response.Token, Progress = response.Progress };
            await _communicator.SendAsync("api/response/progress", respModel);
        }

        public override async Task Visit(FileUploadResponse response)
        {
            if (response == null)
                throw new ArgumentNullException(nameof(response));
            var respModel = new FileUploadResponseModel { Token = response.Token, StorageId = response.StorageId };
            await _communicator.SendAsync("api/response/fileupload", respModel);
        }

        public override async Task Visit(FirmwareUpgradeSuccessResponse response)
        {
            if (response == null)
                throw new ArgumentNullException(nameof(response));
            var respModel = new FirmwareUpgradeSuccessResponseModel { Token = response.Token, NewFirmwareVersion = response.NewFirmwareVersion };
            await _communicator.SendAsync("api/response/firmwareupgradesuccess", respModel);
        }
    }
}
