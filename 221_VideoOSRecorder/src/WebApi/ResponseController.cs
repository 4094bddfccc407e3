/*
 * Receives command responses posted back to the recorder and forwards them to the communication
 * manager. Each action turns its posted model into a matching ResponseBase subtype, such as
 * success, failure, bool, error, warning, exception, timeout or heartbeat. It then stamps the
 * model's Token on it in ProcessResponse and hands it to ICommManager.ProcessResponse. The token
 * is the same value the command controllers copy onto outgoing commands, which lets the manager
 * pair the two. A missing body gives 400 "Missing response", and every handled response gives 204.
 */
using System;
using System.Web.Http;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.WebApi;

namespace VideoOS.Recorder.WebApi
{
    /// <summary>
    /// Class for receiving command responses
    /// </summary>
    [RoutePrefix("api/response")]
    public sealed class ResponseController : ApiController
    {
        /// <summary>
        /// Guaranteed non-null by the constructor check, so ProcessResponse can always use it.
        /// </summary>
        private ICommManager _communicationManager;

        /// <summary>
        /// Initializes a new instance of the <see cref="ResponseController"/> class.
        /// </summary>
        internal ResponseController(ICommManager communicationManager)
        {
            if (communicationManager == null)
            {
                throw new ArgumentNullException(nameof(communicationManager));
            }

            _communicationManager = communicationManager;
        }

        /// <summary>
        /// Receives success responses
        /// </summary>
        /// <param name="responseModel">Response model.</param>
        [Route("success")]
        public System.Web.Http.IHttpActionResult Success([FromBody]ResponseModel responseModel)
        {
            if (responseModel == null)
            {
                // Every action shares this 400 result, so clients see the same message whatever
                // the route. None of the action routes carries a verb attribute, and no action
                // name starts with a verb, so Web API binds them all to POST.
                return MissingResponseResult();
            }

            // A success response carries no payload. Only the token set in ProcessResponse
            // identifies which command it answers.
            ProcessResponse(responseModel.Token, new SuccessResponse());

            return StatusCode(System.Net.HttpStatusCode.NoContent);
        }

        /// <summary>
        /// Receives failure responses
        /// </summary>
        /// <param name="responseModel">Response model.</param>
        [Route("failure")]
        public System.Web.Http.IHttpActionResult Failure([FromBody]ResponseModel responseModel)
        {
            if (responseModel == null)
            {
                return MissingResponseResult();
            }

            ProcessResponse(responseModel.Token, new FailResponse());

            return StatusCode(System.Net.HttpStatusCode.NoContent);
        }

        /// <summary>
        /// Receives responses containing a bool value
        /// </summary>
        /// <param name="responseModel">Response model.</param>
        [Route("bool")]
        public System.Web.Http.IHttpActionResult Bool([FromBody]BoolResponseModel responseModel)
        {
            if (responseModel == null)
            {
                return MissingResponseResult();
            }

            // The posted boolean is the only payload passed on.
            ProcessResponse(responseModel.Token, new BoolResponse(responseModel.Value));

            return StatusCode(System.Net.HttpStatusCode.NoContent);
        }

        /// <summary>
        /// Receives error responses
        /// </summary>
        /// <param name="responseModel">Response model.</param>
        [Route("error")]
        public System.Web.Http.IHttpActionResult Error([FromBody]ErrorResponseModel responseModel)
        {
            if (responseModel == null)
            {
                return MissingResponseResult();
            }

            // Both the error code and the message are copied into the response as they were
            // posted.
            ProcessResponse(responseModel.Token, new ErrorResponse(responseModel.ErrorCode, responseModel.Message));

            return StatusCode(System.Net.HttpStatusCode.NoContent);
        }

        /// <summary>
        /// Receives warning responses
        /// </summary>
        /// <param name="responseModel">Response model.</param>
        [Route("warning")]
        public System.Web.Http.IHttpActionResult Warning([FromBody]WarningResponseModel responseModel)
        {
            if (responseModel == null)
            {
                return MissingResponseResult();
            }

            ProcessResponse(responseModel.Token, new WarningResponse(responseModel.Message));

            return StatusCode(System.Net.HttpStatusCode.NoContent);
        }

        /// <summary>
        /// Receives exception responses
        /// </summary>
        /// <param name="responseModel">Response model.</param>
        [Route("exception")]
        public System.Web.Http.IHttpActionResult Exception([FromBody]ExceptionResponseModel responseModel)
        {
            if (responseModel == null)
            {
                return MissingResponseResult();
            }

            // The posted exception data is handed on unchanged inside an ExceptionResponse.
            ProcessResponse(responseModel.Token, new ExceptionResponse(responseModel.Exception));

            return StatusCode(System.Net.HttpStatusCode.NoContent);
        }

        /// <summary>
        /// Receives timeout responses
        /// </summary>
        /// <param name="responseModel">Response model.</param>
        [Route("timeout")]
        public System.Web.Http.IHttpActionResult Timeout([FromBody]ResponseModel responseModel)
        {
            if (responseModel == null)
            {
                return MissingResponseResult();
            }

            // A timeout arrives as a posted message like the others. This controller measures no
            // time itself.
            ProcessResponse(responseModel.Token, new TimeoutResponse());

            return StatusCode(System.Net.HttpStatusCode.NoContent);
        }

        /// <summary>
        /// Receives heart beat responses
        /// </summary>
        /// <param name="responseModel">Response model.</param>
        [Route("heartbeat")]
        public System.Web.Http.IHttpActionResult Heartbeat([FromBody]ResponseModel responseModel)
        {
            if (responseModel == null)
            {
                return MissingResponseResult();
            }

            // A heartbeat carries only the token.
            ProcessResponse(responseModel.Token, new HeartBeatResponse());

            return StatusCode(System.Net.HttpStatusCode.NoContent);
        }

        private System.Web.Http.IHttpActionResult MissingResponseResult()
        {
            return BadRequest("Missing response");
        }

        private void ProcessResponse(Guid token, ResponseBase response)
        {
            // None of the response constructors here takes the token. This assignment is the only
            // place it is set, and it must come before the manager sees the response.
            response.Token = token;
            _communicationManager.ProcessResponse(response);
        }
    }
}
