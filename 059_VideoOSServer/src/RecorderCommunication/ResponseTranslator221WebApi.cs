/*
 * Forwards recorder responses to a web API by visiting each response type and posting a model
 * built from it. TranslateAsync wraps a CommonResponseBase in a new visitor and awaits
 * AcceptAsync. The selected Visit overload null-checks its argument, fills a model with the Token
 * and any extra fields, and sends it to its own api/response/... route. A failure flag captured in
 * a callback, together with the type check, decides the boolean result. Exception responses get
 * one retry path: on an HTTP 400 reply they are resent as an error response with the same token.
 */
using System;
using System.Threading.Tasks;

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
    internal sealed class ResponseTranslator221WebApi: CommonResponseVisitorBaseAsync
    {
        /// <summary>
        /// Holds the communicator passed to the constructor; every Visit overload sends through it.
        /// </summary>
        private ICommunicator _communicator;

        /// <summary>
        /// onResponseNotSupported is stored by the base class; TranslateAsync supplies a callback
        /// that marks the translation as failed.
        /// </summary>
        public ResponseTranslator221WebApi(ICommunicator communicator, Func<ResponseBase, Task> onResponseNotSupported) : base(onResponseNotSupported)
        {
            _communicator = communicator;
        }

        /// <summary>
        /// Yields false in two cases: the response is not a CommonResponseBase, so no send happens,
        /// or the callback ran during dispatch. Otherwise it yields true. HTTP status codes do not
        /// affect the result, and exceptions thrown while sending are not turned into false.
        /// </summary>
        public static async Task<bool> TranslateAsync(ResponseBase response, ICommunicator communicator)
        {
            var translationFailed = false;

            if (response is CommonResponseBase commonResponse)
            {
                // The visitor is built per call, so the captured flag belongs to this translation
                // alone.
                await commonResponse.AcceptAsync(new ResponseTranslator221WebApi(communicator, async r =>
                {
                    translationFailed = true; // notify of failure
                    // Already-completed task; the lambda only needs to be awaitable to match the
                    // callback signature.
                    await Task.CompletedTask;
                }));
            }
            else
            {
                // Unknown response type entirely - notify of failure
                translationFailed = true;
            }

            // True means no failure was flagged.
            return !translationFailed;
        }

        /// <summary>
        /// Success, failure, timeout and heartbeat send only the token, wrapped in ResponseModel;
        /// the route names the outcome.
        /// </summary>
        public override async Task Visit(SuccessResponse response)
        {
            // A null argument stops each overload with ArgumentNullException before any model is
            // built or sent.
            if (response == null)
                throw new ArgumentNullException(nameof(response));

            var model = new ResponseModel
            {
                Token = response.Token,
            };

            await _communicator.SendAsync("api/response/success", model);
        }

        public override async Task Visit(FailResponse response)
        {
            if (response == null)
                throw new ArgumentNullException(nameof(response));

            var model = new ResponseModel
            {
                Token = response.Token,
            };

            await _communicator.SendAsync("api/response/failure", model);
        }

        public override async Task Visit(BoolResponse response)
        {
            if (response == null)
                throw new ArgumentNullException(nameof(response));

            // The boolean Value is sent alongside the token.
            var model = new BoolResponseModel
            {
                Token = response.Token,
                Value = response.Value,
            };

            await _communicator.SendAsync("api/response/bool", model);
        }

        public override async Task Visit(ErrorResponse response)
        {
            if (response == null)
                throw new ArgumentNullException(nameof(response));

            // The fields are taken directly from the response; the exception fallback below calls
            // this overload with code -1.
            var model = new ErrorResponseModel
            {
                Token = response.Token,
                ErrorCode = response.ErrorCode,
                Message = response.Message,
            };

            await _communicator.SendAsync("api/response/error", model);
        }

        public override async Task Visit(WarningResponse response)
        {
            if (response == null)
                throw new ArgumentNullException(nameof(response));

            var model = new WarningResponseModel
            {
                Token = response.Token,
                Message = response.Message,
            };

            await _communicator.SendAsync("api/response/warning", model);
        }
        
        public override async Task Visit(ExceptionResponse response)
        {
            if (response == null)
                throw new ArgumentNullException(nameof(response));

            var model = new ExceptionResponseModel
            {
                Token = response.Token,
                Exception = response.Exception,
            };

            // This send's result is kept because a 400 status changes what happens next.
            var result = await _communicator.SendAsync("api/response/exception", model);
            // result?.StatusCode is null when result is null, so the comparison is false and no
            // fallback runs. Only an exact BadRequest leads to a second send through the
            // ErrorResponse overload. That second send uses the same token and the exception's
            // ToString() text as the message.
            if (result?.StatusCode == System.Net.HttpStatusCode.BadRequest)
            {
                // Server rejected the exception response
                // Fall back on sending generic error response
                await this.Visit(new ErrorResponse(-1, response.Exception.ToString()) { Token = response.Token });
            }
        }

        public override async Task Visit(TimeoutResponse response)
        {
            if (response == null)
                throw new ArgumentNullException(nameof(response));

            var model = new ResponseModel
            {
                Token = response.Token,
            };

            await _communicator.SendAsync("api/response/timeout", model);
        }

        public override async Task Visit(HeartBeatResponse response)
        {
            if (response == null)
                throw new ArgumentNullException(nameof(response));

            var model = new ResponseModel
            {
                Token = response.Token,
            };

            await _communicator.SendAsync("api/response/heartbeat", model);
        }

        public override async Task Visit(QueryDeviceEvidenceLockSizesResponse response)
        {
            if (response == null)
                throw new ArgumentNullException(nameof(response));

            await Task.Run(() =>
            {
                throw new NotImplementedException();
            });
        }

        public override async Task Visit(ProgressResponse response)
        {
            if (response == null)
                throw new ArgumentNullException(nameof(response));

            // Progress passes straight through to the model with no bounds applied.
            var model = new ProgressResponseModel()
            {
                Token = response.Token,
                Progress = response.Progress,
            };

            await _communicator.SendAsync("api/response/progress", model);
        }

        public override async Task Visit(FileUploadResponse response)
        {
            if (response == null)
                throw new ArgumentNullException(nameof(response));

            // StorageId is copied from the upload response with the token.
            var model = new FileUploadResponseModel()
            {
                Token = response.Token,
                StorageId = response.StorageId,
            };

            await _communicator.SendAsync("api/response/fileupload", model);
        }

        public override async Task Visit(FirmwareUpgradeSuccessResponse response)
        {
            if (response == null)
                throw new ArgumentNullException(nameof(response));

            // NewFirmwareVersion is copied as given, with no parsing or checks.
            var model = new FirmwareUpgradeSuccessResponseModel()
            {
                Token = response.Token,
                NewFirmwareVersion = response.NewFirmwareVersion
            };

            await _communicator.SendAsync("api/response/firmwareupgradesuccess", model);
        }
    }
}
