using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Communication;

namespace VideoOS.Server.RecorderCommunication
{
    /// <summary>
    /// Translates recorder responses into the server comm object methods.
    /// Version 1.2.3 added new method to <see cref="IRecorderComm123"/> interface
    /// </summary>
    public class ResponseTranslator123 : CommonResponseVisitorBase
    {
        /// <summary>
        /// All translated responses are sent to this recorder proxy.
        /// </summary>
        private IRecorderComm123 _proxyObject;

        /// <summary>
        /// Initializes a new instance of the <see cref="ResponseTranslator123"/> class.
        /// </summary>
        /// <param name="proxyObject">The proxy object.</param>
        /// <param name="onResponseNotSupported">Called when an unknown response type has been encountered. 
        /// Use to log these messages.</param>
        public ResponseTranslator123(IRecorderComm123 proxyObject, System.Action<ResponseBase> onResponseNotSupported)
            : base(onResponseNotSupported)
        {
            _proxyObject = proxyObject;
        }

        /// <summary>
        /// Translates response.
        /// </summary>
        /// <param name="response">The response to translate.</param>
        /// <param name="proxyObject">The proxy object to use for translation.</param>
        /// <returns>Returns true if translation succeeded otherwise false.</returns>
        public static bool Translate(ResponseBase response, IRecorderComm123 proxyObject)
        {
            // Failure is recorded by the callback instead of a return value, because Accept
            // returns nothing.
            bool translationFailed = false;

            CommonResponseBase commonResponse = response as CommonResponseBase;

            if (commonResponse != null)
            {
                // The base visitor invokes the callback for response types this translator does
                // not override. That marks the response as untranslated.
                commonResponse.Accept(new ResponseTranslator123(proxyObject, response1 => translationFailed = true));
            }
            else
            {
                // Only CommonResponseBase responses can be visited; everything else counts as
                // failed.
                translationFailed = true;
            }
            return !translationFailed;
        }
       
        /// <summary>
        /// Visits the SuccessResponse
        /// </summary>
        /// <param name="response">The response.</param>
        public override void Visit(SuccessResponse response)
        {
            // Each Visit passes the original Token on, so the recorder can match the reply to its
            // command.
            if (response == null) throw new System.ArgumentNullException("response");
            _proxyObject.ProcessSuccessResponse(response.Token);
        }
        /// <summary>
        /// Visits the FailResponse
        /// </summary>
        /// <param name="response">The response.</param>
        public override void Visit(FailResponse response)
        {
            if (response == null) throw new System.ArgumentNullException("response");
            _proxyObject.ProcessFailResponse(response.Token);
        }
        /// <summary>
        /// Visits the BoolResponse
        /// </summary>
        /// <param name="response">The response.</param>
        public override void Visit(BoolResponse response)
        {
            if (response == null) throw new System.ArgumentNullException("response");
            // Value is sent as a plain bool.
            _proxyObject.ProcessBoolResponse(response.Token, response.Value);
        }
        /// <summary>
        /// Visits the ErrorResponse
        /// </summary>
        /// <param name="response">The response.</param>
        public override void Visit(ErrorResponse response)
        {
            if (response == null) throw new System.ArgumentNullException("response");
            // The error code is preserved, unlike the two-argument server overload, which fixes it
            // at -1.
            _proxyObject.ProcessErrorResponse(response.Token, response.ErrorCode, response.Message);
        }
        /// <summary>
        /// Visits the WarningResponse
        /// </summary>
        /// <param name="response">The response.</param>
        public override void Visit(WarningResponse response)
        {
            if (response == null) throw new System.ArgumentNullException("response");
            _proxyObject.ProcessWarningResponse(response.Token, response.Message);
        }
        /// <summary>
        /// Visits the ExceptionResponse
        /// </summary>
        /// <param name="response">The response.</param>
        public override void Visit(ExceptionResponse response)
        {
            if (response == null) throw new System.ArgumentNullException("response");
            // The exception object may not serialize across remoting, for example when its type is
            // unknown on the other side.
            try
            {
                _proxyObject.ProcessExceptionResponse(response.Token, response.Exception);
            }
            catch (System.Runtime.Serialization.SerializationException)
            {
                // The fallback sends the exception's text as an error with code -1 under the same
                // token, so the waiting caller still gets a reply.
                ErrorResponse error = new ErrorResponse(-1, response.Exception.ToString());
                error.Token = response.Token;
                // If this call also fails, the exception propagates out of Translate.
                _proxyObject.ProcessErrorResponse(error.Token, error.ErrorCode, error.Message);
            }
        }
        /// <summary>
        /// Visits the TimeoutResponse
        /// </summary>
        /// <param name="response">The response.</param>
        public override void Visit(TimeoutResponse response)
        {
            if (response == null) throw new System.ArgumentNullException("response");
            _proxyObject.ProcessTimeoutResponse(response.Token);
        }
        /// <summary>
        /// Visits the HeartBeatResponse
        /// </summary>
        /// <param name="response">The response.</param>
        public override void Visit(HeartBeatResponse response)
        {
            if (response == null) throw new System.ArgumentNullException("response");
            // A heartbeat only confirms that the recorder is reachable; nothing is carried apart
            // from the token.
            _proxyObject.ProcessHeartbeatResponse(response.Token);
        }
    }
}
