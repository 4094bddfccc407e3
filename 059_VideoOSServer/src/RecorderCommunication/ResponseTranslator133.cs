using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Communication;

namespace VideoOS.Server.RecorderCommunication
{
    /// <summary>
    /// Response command translator for communication protocol version 1.3.3.
    /// </summary>
    public class ResponseTranslator133 : CommonResponseVisitorBase
    {
        private readonly IRecorderComm133 _proxyObject;

        /// <summary>
        /// Initializes a new instance of the <see cref="ResponseTranslator133"/> class.
        /// </summary>
        /// <param name="proxyObject">Proxy object to the remote instance.</param>
        /// <param name="onResponseNotSupported">Execute command when not supported.</param>
        public ResponseTranslator133(IRecorderComm133 proxyObject, System.Action<ResponseBase> onResponseNotSupported) : base(onResponseNotSupported)
        {
            _proxyObject = proxyObject;
        }

        /// <summary>
        /// Translates the specified response
        /// </summary>
        /// <param name="response">Response to translate</param>
        /// <param name="proxyObject"></param>
        /// <returns>True, if no error occured otherwise false</returns>
        public static bool Translate(ResponseBase response, IRecorderComm133 proxyObject)
        {
            // Set by the not-supported callback during Accept, so the result reflects whether a
            // Visit overload existed for the type.
            var translationFailed = false;
            var commonResponse = response as CommonResponseBase;
            if (commonResponse != null)
            {
                commonResponse.Accept(new ResponseTranslator133(proxyObject, r => { translationFailed = true; }));
            }
            else
            {
                // Responses outside CommonResponseBase cannot be visited and count as failures.
                translationFailed = true;
            }
            return translationFailed == false;
        }

        /// <summary>
        /// Visits a response
        /// </summary>
        /// <param name="response"></param>
        public override void Visit(SuccessResponse response)
        {
            if (response == null) { throw new System.ArgumentNullException("response"); }

            // Protocol 1.3.3 takes only the token for success, so any extra data on the response
            // is not passed on.
            _proxyObject.ProcessSuccessResponse(response.Token);
        }

        /// <summary>
        /// Visits a response
        /// </summary>
        /// <param name="response"></param>
        public override void Visit(FailResponse response)
        {
            if (response == null) { throw new System.ArgumentNullException("response"); }

            _proxyObject.ProcessFailResponse(response.Token);
        }

        /// <summary>
        /// Visits a response
        /// </summary>
        /// <param name="response"></param>
        public override void Visit(BoolResponse response)
        {
            if (response == null) { throw new System.ArgumentNullException("response"); }

            _proxyObject.ProcessBoolResponse(response.Token, response.Value);
        }

        /// <summary>
        /// Visits a response
        /// </summary>
        /// <param name="response"></param>
        public override void Visit(ErrorResponse response)
        {
            if (response == null) { throw new System.ArgumentNullException("response"); }

            _proxyObject.ProcessErrorResponse(response.Token, response.ErrorCode, response.Message);
        }

        /// <summary>
        /// Visits a response
        /// </summary>
        /// <param name="response"></param>
        public override void Visit(WarningResponse response)
        {
            if (response == null) { throw new System.ArgumentNullException("response"); }

            _proxyObject.ProcessWarningResponse(response.Token, response.Message);
        }

        /// <summary>
        /// Visits a response
        /// </summary>
        /// <param name="response"></param>
        public override void Visit(ExceptionResponse response)
        {
            if (response == null) { throw new System.ArgumentNullException("response"); }

            try
            {
                // Exception objects have to be serialized across the channel, and some client
                // transports cannot carry them.
                _proxyObject.ProcessExceptionResponse(response.Token, response.Exception);
            }
            catch (System.Runtime.Serialization.SerializationException)
            {
                // The VideoOS.Common.Integration.Tcp library supports exceptions on serialization.
                // When a client connects using the Tcp library a serialization exception will occur.
                // Send an error response instead
                ErrorResponse errorResponse = new ErrorResponse(-1, response.Exception.ToString());
                // The token is copied so the recorder can still match the fallback error to its
                // original command.
                errorResponse.Token = response.Token;
                // The fallback sends error code -1 with the exception text, so the recorder gets
                // the message but not the exception type.
                _proxyObject.ProcessErrorResponse(errorResponse.Token, errorResponse.ErrorCode, errorResponse.Message);
            }
        }

        /// <summary>
        /// Visits a response
        /// </summary>
        /// <param name="response"></param>
        public override void Visit(TimeoutResponse response)
        {
            if (response == null) { throw new System.ArgumentNullException("response"); }

            _proxyObject.ProcessTimeoutResponse(response.Token);
        }

        /// <summary>
        /// Visits a response
        /// </summary>
        /// <param name="response"></param>
        public override void Visit(HeartBeatResponse response)
        {
            if (response == null) { throw new System.ArgumentNullException("response"); }

            _proxyObject.ProcessHeartbeatResponse(response.Token);
        }
    }
}
