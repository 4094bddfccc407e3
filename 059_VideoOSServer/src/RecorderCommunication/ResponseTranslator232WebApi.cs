using System;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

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
    /// Transforms response objects into different (lower) API-versions.
    /// The logic behind this transformation is very simple. It is straight forward and does 
    /// not do any kind of negotiation. Compared to command transmitters, we may not need
    /// to be as "smart" about when adapting.
    /// </summary>
    internal sealed class ResponseTranslator232WebApi : CommonResponseVisitorBaseAsync
    {
        /// <summary>
        /// Every Visit method posts through this communicator, so one instance serves all the
        /// messages of one translation.
        /// </summary>
        private ICommunicator _communicator;

        /// <summary>
        /// The callback goes to the base class, which decides when a response kind counts as
        /// unsupported.
        /// </summary>
        public ResponseTranslator232WebApi(ICommunicator communicator,
                                           Func<ResponseBase, Task> onResponseNotSupported) :
            base(onResponseNotSupported)
        {
            _communicator = communicator;
        }

        ///<summary>This is a wrapper function for the method to transform responses to version 2.3.2 responses. It's basically to keep track of the successful or unsuccessful operations</summary>
        public static async Task<bool> TranslateAsync(ResponseBase response, ICommunicator communicator)
        {
            // Stays false unless the unsupported-response callback runs or the response is not a
            // CommonResponseBase, so any kind this visitor handles counts as translated.
            bool translationFailed = false;

            //Inspect that response is of the expected datatype
            if (response is CommonResponseBase commandAsCommonResponse)
            {
                // A new translator is built per call, so the failure flag captured by the callback
                // below belongs to this call alone. Exceptions thrown by a Visit method or by the
                // send pass out of this await instead of turning into a false result.
                await commandAsCommonResponse.AcceptAsync(new ResponseTranslator232WebApi(communicator,
                    async r =>
                    {
                        // The base visitor calls this for response kinds it has no Visit override
                        // for. Setting the captured local here is the only way that case reaches
                        // the returned bool.
                        translationFailed = true;
                        // Only present so the lambda has an await. It completes at once.
                        await Task.CompletedTask;
                    }));
            }
            else
            {
                //Not a CommonResponseBase
                translationFailed = true;
            }

            //Return a bool if the translation succeeds
            return !translationFailed;
        }

        ///<summary> Creates a new ResponseModel from a SuccessResponse </summary>
        public async override Task Visit(SuccessResponse response)
        {
            if (response == null)
            {
                throw new ArgumentNullException(nameof(response));
            }

            // The older interface has no payload for success, so only the token is sent. The token
            // is what lets the recorder match the answer to its command.
            var responseModel = new ResponseModel
            {
                Token = response.Token
            };
            await _communicator.SendAsync("api/response/success", responseModel);
        }

        ///<summary> Creates a new ResponseModel from a FailResponse </summary>
        public async override Task Visit(FailResponse response)
        {
            if (response == null)
            {
                throw new ArgumentNullException(nameof(response));
            }

            var responseModel = new ResponseModel
            {
                Token = response.Token
            };
            await _communicator.SendAsync("api/response/failure", responseModel);
        }

        ///<summary> Creates a new BoolResponseModel from a BoolResponse </summary>
        public async override Task Visit(BoolResponse response)
        {
            if (response == null)
            {
                throw new ArgumentNullException(nameof(response));
            }

            // Token and value are copied one to one. The older bool message has the same shape.
            var responseModel = new BoolResponseModel
            {
                Token = response.Token,
                Value = response.Value
            };
            await _communicator.SendAsync("api/response/bool", responseModel);
        }

        ///<summary> Creates a new ErrorResponseModel from a ErrorResponse </summary>
        public async override Task Visit(ErrorResponse response)
        {
            if (response == null)
            {
                throw new ArgumentNullException(nameof(response));
            }

            // The error code and the message are passed through unchanged. The exception fallback
            // below also comes through here, with code -1.
            var responseModel = new ErrorResponseModel
            {
                Token = response.Token,
                ErrorCode = response.ErrorCode,
                Message = response.Message
            };
            await _communicator.SendAsync("api/response/error", responseModel);
        }

        ///<summary> Creates a new WarningResponseModel from a WarningResponse </summary>
        public async override Task Visit(WarningResponse response)
        {
            if (response == null)
            {
                throw new ArgumentNullException(nameof(response));
            }

            // A warning keeps its message. Only the token and the text exist in the older model.
            var responseModel = new WarningResponseModel
            {
                Token = response.Token,
                Message = response.Message
            };
            await _communicator.SendAsync("api/response/warning", responseModel);
        }

        ///<summary> Creates a new ExceptionResponseModel from a ExceptionResponse. And gives an Error response if the result is Bad Request </summary>
        public async override Task Visit(ExceptionResponse response)
        {
            if (response == null)
            {
                throw new ArgumentNullException(nameof(response));
            }

            var responseModel = new ExceptionResponseModel
            {
                Token = response.Token,
                Exception = response.Exception
            };

            // The HTTP reply is kept here, unlike in the other Visit methods, because its status
            // decides whether a second message is sent.
            HttpResponseMessage responseMessage = await _communicator.SendAsync("api/response/exception", responseModel);
            // The null-conditional means a missing reply never triggers the fallback. Only an
            // explicit 400 does. Any other status, success included, ends the method here.
            if (responseMessage?.StatusCode == HttpStatusCode.BadRequest)
            {
                // The exception is sent again as an error with code -1 and the exception text,
                // under the same token, so the recorder still gets an answer it can match. This
                // goes through the ErrorResponse visit, so it posts to the error endpoint.
                await Visit(new ErrorResponse(-1, response.Exception.ToString()) { Token = response.Token });
            }
        }

        ///<summary> Creates a new ResponseModel from a TimeoutResponse </summary>
        public async override Task Visit(TimeoutResponse response)
        {
            if (response == null)
            {
                throw new ArgumentNullException(nameof(response));
            }

            var responseModel = new ResponseModel
            {
                Token = response.Token
            };
            // Timeout carries no data beyond the token and has its own endpoint, so the recorder
            // can tell it apart from failure.
            await _communicator.SendAsync("api/response/timeout", responseModel);
        }

        ///<summary> Creates a new ResponseModel from a HeartBeatResponse </summary>
        public async override Task Visit(HeartBeatResponse response)
        {
            if (response == null)
            {
                throw new ArgumentNullException(nameof(response));
            }

            var responseModel = new ResponseModel
            {
                Token = response.Token
            };
            // Heartbeat uses the bare token model like success. Only the endpoint tells them
            // apart.
            await _communicator.SendAsync("api/response/heartbeat", responseModel);
        }

        ///<summary> 
        /// This type of response cannot be handled by this version.
        ///</summary>
        public async override Task Visit(QueryDeviceEvidenceLockSizesResponse response)
        {
            if (response == null)
            {
                throw new ArgumentNullException(nameof(response));
            }

            //We don't know what to do with the response
            await Task.Run(() => { throw new NotImplementedException(); });
        }

        ///<summary> Creates a new ProgressResponseModel from a ProgressResponse</summary>
        public async override Task Visit(ProgressResponse response)
        {
            if (response == null)
            {
                throw new ArgumentNullException(nameof(response));
            }

            // The progress value is passed on as is. It is not scaled or range-checked here.
            var responseModel = new ProgressResponseModel
            {
                Token = response.Token,
                Progress = response.Progress
            };

            await _communicator.SendAsync("api/response/progress", responseModel);
        }

        ///<summary> Creates a new FileUploadResponseModel from a FileUploadResponse</summary>
        public async override Task Visit(FileUploadResponse response)
        {
            if (response == null)
            {
                throw new ArgumentNullException(nameof(response));
            }

            // The storage id is what the recorder needs to locate the uploaded file, so it must
            // travel with the token.
            var responseModel = new FileUploadResponseModel
            {
                Token = response.Token,
                StorageId = response.StorageId
            };

            await _communicator.SendAsync("api/response/fileupload", responseModel);
        }
        ///<summary> Creates a new FirmwareUpgradeSuccessResponseModel from a FirmwareUpgradeSuccessResponse</summary>
        public async override Task Visit(FirmwareUpgradeSuccessResponse response)
        {
            if (response == null)
            {
                throw new ArgumentNullException(nameof(response));
            }

            // The new firmware version is forwarded unchanged next to the token.
            var responseModel = new FirmwareUpgradeSuccessResponseModel
            {
                Token = response.Token,
                NewFirmwareVersion = response.NewFirmwareVersion
            };

            await _communicator.SendAsync("api/response/firmwareupgradesuccess", responseModel);
        }
    }
}
