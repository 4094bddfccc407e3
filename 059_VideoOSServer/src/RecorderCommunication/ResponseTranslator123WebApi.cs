/*
 * Sends one server response to a recorder over its Web API using the visitor pattern. Translate
 * accepts only CommonResponseBase instances and runs a new visitor over each one. Each Visit
 * overload copies the token and any payload into a model, then posts it to its own
 * "api/response/..." route and blocks until the call finishes. The not-supported callback given to
 * the base visitor sets a flag that Translate turns into a false result. Exception responses
 * rejected with BadRequest are sent again as error responses.
 */
using System;
using System.Net;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;

namespace VideoOS.Server.RecorderCommunication
{
    public class ResponseTranslator123WebApi : CommonResponseVisitorBase
    {
        private ICommunicator _communicator;

        public ResponseTranslator123WebApi(ICommunicator communicator, Action<ResponseBase> onResponseNotSupported)
            : base(onResponseNotSupported)
        {
            _communicator = communicator;
        }

        /// <summary>
        /// For example, a SuccessResponse produces one POST and returns true, while a ResponseBase
        /// that is not a CommonResponseBase returns false without any HTTP call. Exceptions thrown
        /// by a Send propagate out of this method instead of producing false.
        /// </summary>
        public static bool Translate(ResponseBase response, ICommunicator communicator)
        {
            bool translationFailed = false;

            CommonResponseBase commonResponse = response as CommonResponseBase;
            if (commonResponse != null)
            {
                // The lambda captures the local flag, so the base visitor's not-supported callback
                // can set translationFailed from inside Accept.
                commonResponse.Accept(new ResponseTranslator123WebApi(communicator, r => translationFailed = true));
            }
            else
            {
                translationFailed = true;
            }

            return (!translationFailed);
        }

        public override void Visit(SuccessResponse response)
        {
            if (response == null)
            {
                throw new ArgumentNullException("response");
            }

            // The plain ResponseModel carries only the token. Failure, timeout and heartbeat
            // responses use the same model.
            var dto = new VideoOS.Common.Integration.WebApi.ResponseModel { Token = response.Token };
            // The Send is waited on like the others. The call returns after the
            // request finishes, and a failure reaches the caller.
            _communicator.Send("api/response/success", dto).Wait();
        }
        public override void Visit(VideoOS.Common.Integration.Command.FailResponse response)
        {
            if (response == null)
            {
                throw new ArgumentNullException("response");
            }

            var dto = new VideoOS.Common.Integration.WebApi.ResponseModel { Token = response.Token };
            _communicator.Send("api/response/failure", dto).Wait();
        }
        public override void Visit(BoolResponse response)
        {
            if (response == null)
            {
                throw new ArgumentNullException("response");
            }

            var dto = new VideoOS.Common.Integration.WebApi.BoolResponseModel { Token = response.Token, Value = response.Value };

            _communicator.Send("api/response/bool", dto).Wait();
        }

        public override void Visit(ErrorResponse response)
        {
            if (response == null)
            {
                throw new ArgumentNullException("response");
            }

            var dto = new VideoOS.Common.Integration.WebApi.ErrorResponseModel { Token = response.Token, ErrorCode = response.ErrorCode, Message = response.Message };

            _communicator.Send("api/response/error", dto).Wait();
        }

        public override void Visit(WarningResponse response)
        {
            if (response == null)
            {
                throw new ArgumentNullException("response");
            }

            var dto = new VideoOS.Common.Integration.WebApi.WarningResponseModel { Token = response.Token, Message = response.Message };

            _communicator.Send("api/response/warning", dto).Wait();
        }

        public override void Visit(ExceptionResponse response)
        {
            if (response == null)
            {
                throw new ArgumentNullException("response");
            }

            var dto = new VideoOS.Common.Integration.WebApi.ExceptionResponseModel { Token = response.Token, Exception = response.Exception };

            // Unlike the other overloads, this one reads the HTTP result because the fallback
            // below depends on the status code.
            var responseMessage = _communicator.Send("api/response/exception", dto).Result;
            if (responseMessage != null && responseMessage.StatusCode == HttpStatusCode.BadRequest)
            {
                // On a 400 reply, the exception is sent again as an ErrorResponse with code -1,
                // the exception text and the same token, so it goes out on api/response/error.
                this.Visit(new ErrorResponse(-1, response.Exception.ToString()) { Token = response.Token });
            }
        }

        public override void Visit(TimeoutResponse response)
        {
            if (response == null)
            {
                throw new ArgumentNullException("response");
            }

            var dto = new VideoOS.Common.Integration.WebApi.ResponseModel { Token = response.Token };

            _communicator.Send("api/response/timeout", dto).Wait();
        }

        public override void Visit(HeartBeatResponse response)
        {
            if (response == null)
            {
                throw new ArgumentNullException("response");
            }

            var dto = new VideoOS.Common.Integration.WebApi.ResponseModel { Token = response.Token };
            _communicator.Send("api/response/heartbeat", dto).Wait();
        }
    }
}
