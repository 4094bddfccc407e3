/*
 * Sends a response object back through an IRecorderComm100 proxy by visitor dispatch: the
 * response's Accept picks a Visit overload, which passes the token and any payload to the matching
 * Process method. The static Translate method builds a visitor per response and watches its
 * not-supported callback to report whether the response went through. The exception overload falls
 * back to an error response when the exception can't be serialized for the proxy call.
 */
using System;
using System.Runtime.Serialization;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Communication;

namespace VideoOS.Server.RecorderCommunication
{
    /// <summary>
    /// Response visitor that translate responses to be sent through a <see cref="IRecorderComm100"/>
    /// </summary>
    public class ResponseTranslator100 : CommonResponseVisitorBase
    {
        /// <summary>
        /// Proxy that each Visit overload calls exactly once, or twice in the exception case when
        /// the first call throws SerializationException.
        /// </summary>
        private readonly IRecorderComm100 _recorderCommunication;

        /// <summary>
        /// Initializes a new instance of the <see cref="ResponseTranslator100"/> class.
        /// </summary>
        /// <param name="recorderCommunication">The recorder communication.</param>
        /// <param name="onResponseNotSupported"></param>
        public ResponseTranslator100(IRecorderComm100 recorderCommunication, Action<ResponseBase> onResponseNotSupported)
            : base(onResponseNotSupported)
        {
            _recorderCommunication = recorderCommunication;
        }

		/// <summary>
		/// Translates the specified command.
		/// </summary>
		/// <param name="response">The response.</param>
		/// <param name="recorderCommunication">The recorder communication.</param>
		/// <returns>Whether or not the translation failed</returns>
        public static bool Translate(ResponseBase response, IRecorderComm100 recorderCommunication)
        {
	        // Captured by the callback lambda, so a not-supported report during Accept shows up in
	        // the return value.
	        var translationFailed = false;
			// Responses that aren't CommonResponseBase can't be visited and count as failures
			// without touching the proxy.
			if (response is CommonResponseBase commonResponse)
	        {
		        commonResponse.Accept(new ResponseTranslator100(recorderCommunication, r =>
		        {
			        translationFailed = true;
		        }));
	        }
	        else
	        {
		        translationFailed = true;
	        }
			// True means the response was forwarded, false means it was rejected or not visitable.
			return !translationFailed;
        }

        public override void Visit(SuccessResponse response)
        {
            if (response == null)
                throw new ArgumentNullException(nameof(response));

            // Success, fail, timeout and heartbeat responses carry only their token across.
            _recorderCommunication.ProcessSuccessResponse(response.Token);
        }

        public override void Visit(FailResponse response)
        {
            if (response == null)
                throw new ArgumentNullException(nameof(response));

            _recorderCommunication.ProcessFailResponse(response.Token);
        }

        public override void Visit(BoolResponse response)
        {
            if (response == null)
                throw new ArgumentNullException(nameof(response));

            _recorderCommunication.ProcessBoolResponse(response.Token, response.Value);
        }

        public override void Visit(ErrorResponse response)
        {
            if (response == null)
                throw new ArgumentNullException(nameof(response));

            // The error code and message are sent alongside the token.
            _recorderCommunication.ProcessErrorResponse(response.Token, response.ErrorCode, response.Message);
        }

        public override void Visit(WarningResponse response)
        {
            if (response == null)
                throw new ArgumentNullException(nameof(response));

            _recorderCommunication.ProcessWarningResponse(response.Token, response.Message);
        }

        public override void Visit(ExceptionResponse response)
        {
            if (response == null)
                throw new ArgumentNullException(nameof(response));

            try
            {
                // Passing the exception object itself requires it to be serializable for the proxy
                // call; that's the failure handled below.
                _recorderCommunication.ProcessExceptionResponse(response.Token, response.Exception);
            }
            catch (SerializationException)
            {
                // If the exception is not serializable, make sure the exception message is sent
                var errorResponseContainingExceptionMessage = new ErrorResponse(-1, response.Exception.ToString()) { Token = response.Token };
                // Sent with error code -1, and the message is the exception's ToString, which
                // includes its type, message and stack trace, so the recorder still gets the
                // details as plain text.
                _recorderCommunication.ProcessErrorResponse(errorResponseContainingExceptionMessage.Token, errorResponseContainingExceptionMessage.ErrorCode, errorResponseContainingExceptionMessage.Message);
            }
        }

        public override void Visit(TimeoutResponse response)
        {
            if (response == null)
                throw new ArgumentNullException(nameof(response));

            _recorderCommunication.ProcessTimeoutResponse(response.Token);
        }

        public override void Visit(HeartBeatResponse response)
        {
            if (response == null)
                throw new ArgumentNullException(nameof(response));

            // Heartbeat responses are forwarded like any other response, carrying only their
            // token.
            _recorderCommunication.ProcessHeartbeatResponse(response.Token);
        }
    }
}
