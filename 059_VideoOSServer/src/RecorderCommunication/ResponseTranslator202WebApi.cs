/*
 * Maps each supported command response onto a POST through an ICommunicator. TranslateAsync wraps
 * the response in this visitor via AcceptAsync, and the matching Visit overload builds a model
 * holding the Token and any payload, then sends it to its own "api/response/..." path. A shared
 * flag, set by the not-supported callback, decides the boolean result. An exception response
 * rejected with 400 is retried as an error response.
 */
using System;
using System.Threading.Tasks;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.WebApi;

namespace VideoOS.Server.RecorderCommunication
{
    internal sealed class ResponseTranslator202WebApi : CommonResponseVisitorBaseAsync
    {

        /// <summary>
        /// The result is false if the response is not a CommonResponseBase, or if the base visitor
        /// invoked the not-supported callback. It is true otherwise, regardless of HTTP outcomes.
        /// Argument and send exceptions are not caught here.
        /// </summary>
        public static async Task<bool> TranslateAsync(ResponseBase response, ICommunicator communicator)
        {
            bool translationFailed = false;
            if (response is CommonResponseBase commonResponse)
            {
                await commonResponse.AcceptAsync(new ResponseTranslator202WebApi(communicator,
                    async r =>
                    {
                        // The flag is set inside the awaited visit, so by the time it is read
                        // below it holds the final outcome. The completed-task await adds no
                        // delay.
                        translationFailed = true;
                        await Task.CompletedTask;
                    }));
            }
            else
            {
                // Without CommonResponseBase there is no AcceptAsync to call, so the response is
                // reported as untranslated.
                translationFailed = true;
            }
            return !translationFailed;
        }

        private ICommunicator _communicator;
        /// <summary>
        /// The stored communicator is the only channel the Visit overloads use to send.
        /// </summary>
        public ResponseTranslator202WebApi(ICommunicator communicator, Func<ResponseBase, Task> onResponseNotSupported) : base(onResponseNotSupported)
        {
            _communicator = communicator;
        }

        /// <summary>
        /// These token-only responses (success, failure, timeout, heartbeat) differ only in the
        /// endpoint path.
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

        /// <summary>
        /// Value carries the boolean payload alongside the Token.
        /// </summary>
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
            // Only the exception path reacts to the HTTP reply. A 400 triggers a resend; a null
            // reply is treated like any other non-400 status and nothing more happens.
            if (httpResponse != null && httpResponse.StatusCode == System.Net.HttpStatusCode.BadRequest)
            {
                // The resend goes through the ErrorResponse overload with code -1, the exception's
                // ToString() as the message, and the original Token, so it arrives at
                // api/response/error. Its own reply is ignored.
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
    }
}
