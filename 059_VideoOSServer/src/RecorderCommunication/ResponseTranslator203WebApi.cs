/*
 * Converts command responses into web-API posts through an ICommunicator, adding progress,
 * file-upload and firmware-upgrade responses to the token-only, bool, error, warning, timeout and
 * heartbeat kinds. TranslateAsync passes a fresh visitor to the response's AcceptAsync; the Visit
 * overload for the concrete type copies Token and payload into a model and sends it to a fixed
 * "api/response/..." path. A captured flag, set when the base visitor reports an unsupported
 * response, yields a false result. The using aliases bind three model names to the types in the
 * Models.Server namespace.
 */
using System;
using System.Threading.Tasks;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.WebApi;
using ProgressResponseModel = VideoOS.Common.Integration.WebApi.Models.Server.ProgressResponseModel;
using FileUploadResponseModel = VideoOS.Common.Integration.WebApi.Models.Server.FileUploadResponseModel;
using FirmwareUpgradeSuccessResponseModel = VideoOS.Common.Integration.WebApi.Models.Server.FirmwareUpgradeSuccessResponseModel;

namespace VideoOS.Server.RecorderCommunication
{
    internal sealed class ResponseTranslator203WebApi : CommonResponseVisitorBaseAsync
    {

        /// <summary>
        /// True means the response was a CommonResponseBase and the not-supported callback was not
        /// called. HTTP failures do not affect the result, and thrown exceptions pass straight
        /// through.
        /// </summary>
        public static async Task<bool> TranslateAsync(ResponseBase response, ICommunicator communicator)
        {
            bool translationFailed = false;
            if (response is CommonResponseBase commonResponse)
            {
                await commonResponse.AcceptAsync(new ResponseTranslator203WebApi(communicator,
                    async r =>
                    {
                        // Because AcceptAsync is awaited, this write is visible when the flag is
                        // read after the visit.
                        translationFailed = true;
                        await Task.CompletedTask;
                    }));
            }
            else
            {
                // Only CommonResponseBase exposes AcceptAsync, so any other response type is a
                // failed translation with no send.
                translationFailed = true;
            }
            return !translationFailed;
        }

        private ICommunicator _communicator;
        /// <summary>
        /// The callback is handed to the base visitor; the communicator is kept for every Visit
        /// overload.
        /// </summary>
        public ResponseTranslator203WebApi(ICommunicator communicator, Func<ResponseBase, Task> onResponseNotSupported) : base(onResponseNotSupported)
        {
            _communicator = communicator;
        }

        /// <summary>
        /// Token-only responses (success, failure, timeout, heartbeat) post a bare ResponseModel;
        /// only the path differs.
        /// </summary>
        public override async Task Visit(SuccessResponse response)
        {
            if (response is null)
            {
                throw new ArgumentNullException(nameof(response));
            }

            ResponseModel responseModel = new ResponseModel
            {
                Token = response.Token
            };
            await _communicator.SendAsync("api/response/success", responseModel);
        }

        public override async Task Visit(FailResponse response)
        {
            if (response is null)
            {
                throw new ArgumentNullException(nameof(response));
            }

            ResponseModel responseModel = new ResponseModel
            {
                Token = response.Token
            };
            await _communicator.SendAsync("api/response/failure", responseModel);
        }

        public override async Task Visit(BoolResponse response)
        {
            if (response is null)
            {
                throw new ArgumentNullException(nameof(response));
            }

            BoolResponseModel responseModel = new BoolResponseModel
            {
                Token = response.Token,
                Value = response.Value
            };
            await _communicator.SendAsync("api/response/bool", responseModel);
        }

        /// <summary>
        /// ErrorCode and Message are passed through unchanged, and the reply is not examined.
        /// </summary>
        public override async Task Visit(ErrorResponse response)
        {
            if (response is null)
            {
                throw new ArgumentNullException(nameof(response));
            }

            ErrorResponseModel responseModel = new ErrorResponseModel
            {
                Token = response.Token,
                ErrorCode = response.ErrorCode,
                Message = response.Message
            };
            await _communicator.SendAsync("api/response/error", responseModel);
        }

        public override async Task Visit(WarningResponse response)
        {
            if (response is null)
            {
                throw new ArgumentNullException(nameof(response));
            }

            WarningResponseModel responseModel = new WarningResponseModel
            {
                Token = response.Token,
                Message = response.Message
            };
            await _communicator.SendAsync("api/response/warning", responseModel);
        }

        public override async Task Visit(ExceptionResponse response)
        {
            if (response is null)
            {
                throw new ArgumentNullException(nameof(response));
            }

            ExceptionResponseModel responseModel= new ExceptionResponseModel
            {
                Token = response.Token,
                Exception = response.Exception
            };
            System.Net.Http.HttpResponseMessage httpResponse = await _communicator.SendAsync("api/response/exception", responseModel);
            // This is the only send whose reply is checked. A 400 leads to a resend as an error; a
            // null reply or another status stops here.
            if (httpResponse != null && httpResponse.StatusCode == System.Net.HttpStatusCode.BadRequest)
            {
                // The resend uses code -1 and the exception's ToString() text with the same Token.
                // It is routed through the ErrorResponse overload to api/response/error, and its
                // reply is ignored.
                await Visit(new ErrorResponse(-1, response.Exception.ToString()){ Token = response.Token });
            }
        }

        public override async Task Visit(TimeoutResponse response)
        {
            if (response is null)
            {
                throw new ArgumentNullException(nameof(response));
            }

            ResponseModel responseModel = new ResponseModel
            {
                Token = response.Token
            };
            await _communicator.SendAsync("api/response/timeout", responseModel);
        }

        public override async Task Visit(HeartBeatResponse response)
        {
            if (response is null)
            {
                throw new ArgumentNullException(nameof(response));
            }

            ResponseModel responseModel = new ResponseModel
            {
                Token = response.Token
            };
            await _communicator.SendAsync("api/response/heartbeat", responseModel);
        }

        /// <summary>
        /// Progress is copied as given; no range check is made before sending.
        /// </summary>
        public override async Task Visit(ProgressResponse response)
        {
            if (response is null)
            {
                throw new ArgumentNullException(nameof(response));
            }

            ProgressResponseModel responseModel = new ProgressResponseModel
            {
                Token = response.Token,
                Progress = response.Progress
            };
            await _communicator.SendAsync("api/response/progress", responseModel);

        }

        /// <summary>
        /// StorageId is forwarded so the receiver can link the upload to stored data; the reply is
        /// not checked.
        /// </summary>
        public override async Task Visit(FileUploadResponse response)
        {
            if (response is null)
            {
                throw new ArgumentNullException(nameof(response));
            }
            FileUploadResponseModel responseModel = new FileUploadResponseModel
            {
                Token = response.Token,
                StorageId = response.StorageId
            };
            await _communicator.SendAsync("api/response/fileupload", responseModel);
        }

        /// <summary>
        /// Sends the NewFirmwareVersion reported by the response together with its Token.
        /// </summary>
        public override async Task Visit(FirmwareUpgradeSuccessResponse response)
        {
            if (response is null)
            {
                throw new ArgumentNullException(nameof(response));
            }
            FirmwareUpgradeSuccessResponseModel responseModel = new FirmwareUpgradeSuccessResponseModel
            {
                Token = response.Token,
                NewFirmwareVersion = response.NewFirmwareVersion
            };
            await _communicator.SendAsync("api/response/firmwareupgradesuccess", responseModel);
        }
    }
}
