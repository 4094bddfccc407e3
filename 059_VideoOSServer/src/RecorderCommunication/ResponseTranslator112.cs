using System;
using System.Runtime.Serialization;

using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Communication;


namespace VideoOS.Server.RecorderCommunication
{
	/// <summary>
	/// Translates responses from the Recorder into method calls on the IRecorderComm112 interface.
	/// </summary>
	public class ResponseTranslator112 : CommonResponseVisitorBase
	{
		IRecorderComm112 _recorderCommunication;

		public ResponseTranslator112(IRecorderComm112 recorderCommunication, Action<ResponseBase> onResponseNotSupported) : base(onResponseNotSupported)
		{
			_recorderCommunication = recorderCommunication;
		}

		/// <summary>
		/// Translate response calling appropriate method(s) on the recorder communication.
		/// </summary>
		/// <param name="response">Response from recorder to be translate</param>
		/// <param name="recorderCommunication">Interface to recorder communication where responses are to be delivered to</param>
		/// <returns>true if succeeds</returns>
		public static bool Translate(ResponseBase response, IRecorderComm112 recorderCommunication)
		{
			// Only the not-supported callback below sets this. The lambda captures this local, so
			// its value is final once Accept returns.
			bool translationFailed = false;
			// A null response, or one not derived from CommonResponseBase, counts as failed and
			// never reaches the recorder communication.
			var requestBase = response as CommonResponseBase; ;
			if (requestBase != null)
			{
				// A new translator per call binds the callback to this call's flag. Handler
				// exceptions propagate to the caller rather than becoming false.
				requestBase.Accept(new ResponseTranslator112(recorderCommunication, (r) => { translationFailed = true; }));
			}
			else
			{
				translationFailed = true;
			}
			return !translationFailed;
		}

		public override void Visit(SuccessResponse response)
		{
			if (response == null)
				throw new ArgumentNullException("response");
			_recorderCommunication.ProcessSuccessResponse(response.Token);
		}

		public override void Visit(FailResponse response)
		{
			if (response == null)
				throw new ArgumentNullException("response");
			_recorderCommunication.ProcessFailResponse(response.Token);
		}

		public override void Visit(BoolResponse response)
		{
			if (response == null)
				throw new ArgumentNullException("response");
			_recorderCommunication.ProcessBoolResponse(response.Token, response.Value);
		}

		public override void Visit(ErrorResponse response)
		{
			if (response == null)
				throw new ArgumentNullException("response");
			_recorderCommunication.ProcessErrorResponse(response.Token, response.ErrorCode, response.Message);
		}

		public override void Visit(WarningResponse response)
		{
			if (response == null)
				throw new ArgumentNullException("response");
			_recorderCommunication.ProcessWarningResponse(response.Token, response.Message);
		}

		public override void Visit(ExceptionResponse response)
		{
			if (response == null)
				throw new ArgumentNullException("response");
			try
			{
				// Only SerializationException is turned into an error reply; other exceptions
				// propagate.
				_recorderCommunication.ProcessExceptionResponse(response.Token, response.Exception);
			}
			catch (SerializationException)
			{
				// We end up here if the recorder has serialized an exception that we do not have assembly available locally to deserialize.
				// Means we will not be able to throw/unwrap a client exception, so represent the failure as an ErrorResponse instead.

				ErrorResponse errorResponse = new ErrorResponse(-1, response.Exception.ToString());
				// Copying the token routes the error to the request the exception reply answered.
				errorResponse.Token = response.Token;
				// The error code -1 is set here, not sent by the recorder.
				_recorderCommunication.ProcessErrorResponse(errorResponse.Token, errorResponse.ErrorCode, errorResponse.Message);
			}
		}

		public override void Visit(TimeoutResponse response)
		{
			if (response == null)
				throw new ArgumentNullException("response");
			_recorderCommunication.ProcessTimeoutResponse(response.Token);
		}

		public override void Visit(HeartBeatResponse response)
		{
			if (response == null)
				throw new ArgumentNullException("response");
			_recorderCommunication.ProcessHeartbeatResponse(response.Token);
		}
	}
}
