/*
 * Translates recorder command responses into Web API sends. Every supported response type is
 * copied into a model holding its Token plus any payload fields, and posted via an ICommunicator
 * to its own "api/response/..." path. TranslateAsync wraps the communicator in a new visitor per
 * call and awaits AcceptAsync so the response dispatches to its Visit overload. A captured flag,
 * set by the not-supported callback or by a wrong base type, makes the result false. An exception
 * response rejected with Bad Request is resent as an error response.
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
    /// Visitor whose overloads each await one send; the exception overload can add a second,
    /// fallback send.
    /// </summary>
    internal sealed class ResponseTranslator252WebApi : CommonResponseVisitorBaseAsync
    {
        /// <summary>
        /// Set by the constructor and used by every overload; a new instance is built per
        /// TranslateAsync call.
        /// </summary>
        private ICommunicator _communicator;
        public ResponseTranslator252WebApi(ICommunicator communicator, Func<ResponseBase, Task> onResponseNotSupported)
            : base(onResponseNotSupported)
        {
            _communicator = communicator;
        }

        /// <summary>
        /// Yields false for a response that is not a CommonResponseBase, or when the base visitor
        /// invoked the supplied callback during AcceptAsync; otherwise true. Send failures are not
        /// caught here and surface as exceptions.
        /// </summary>
        public static async Task<bool> TranslateAsync(ResponseBase response, ICommunicator communicator)
        {
            // Updated by the lambda through closure capture and read only after AcceptAsync
            // returns.
            bool translationFailed = false;
            if (response is CommonResponseBase commonResponse)
            {
                // do the visit
                await commonResponse.AcceptAsync(new ResponseTranslator252WebApi(communicator, (r) =>
                {
                    translationFailed = true; // the translation failed because visitor callback called -> indicate that as result
                    return Task.CompletedTask;
                }));
            }
            else
                translationFailed = true; // the translation failed because response is not of command base type -> indicate that as result

            // Negated into a success flag. For example, when the callback ran, translationFailed
            // is true and the method returns false.
            return !translationFailed;
        }

        public override async Task Visit(SuccessResponse response)
        {
            // A null response throws ArgumentNullException before any model is built or sent; each
            // overload below checks the same way.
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
            // The send result is kept here only, to see whether the exception payload was refused.
            var result = await _communicator.SendAsync("api/response/exception", respModel);
            // Any status other than BadRequest, or a null result, leaves the first send as the
            // only one.
            if (result != null && result.StatusCode == HttpStatusCode.BadRequest)
            {
                // Retries as an error with code -1 and the exception's ToString text, keeping the
                // Token, via the ErrorResponse overload to "api/response/error". Its result is not
                // checked again.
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
            var respModel = new FileUploadResponseModel { Token = response.Token, StorageId = response.StorageId };
            await _communicator.SendAsync("api/response/fileupload", respModel);
        }

        public override async Task Visit(FirmwareUpgradeSuccessResponse response)
        {
            if (response == null)
                throw new ArgumentNullException("response");
            // The new firmware version is copied unchanged together with the Token.
            var respModel = new FirmwareUpgradeSuccessResponseModel { Token = response.Token, NewFirmwareVersion = response.NewFirmwareVersion };
            await _communicator.SendAsync("api/response/firmwareupgradesuccess", respModel);
        }
    }
}
