using System;
using VideoOS.Shared.CommandHandling;

namespace VideoOS.Shared.Internal
{
	/// <summary>
	/// UpdateEventArgs to send with completed update thread events
	/// </summary>
	public class UpdateEventArgs : EventArgs
	{
		Guid _token;
		Guid _id;
		Type _type;
		VideoOS.Shared.CommandHandling.Response _response;
		bool _hasCommandsPending;

		/// <summary>
		/// Create an instance for UpdateEventArgs
		/// </summary>
		/// <param name="token">Token representing the request</param>
		/// <param name="id">The unique id that is being sent in the new configurations</param>
		/// <param name="type">Type</param>
		/// <param name="response">Any response</param>
		/// <param name="hasCommandsPending">True if there is more upload threads, for the same ID, pending</param>
		public UpdateEventArgs(Guid token, Guid id, Type type, VideoOS.Shared.CommandHandling.Response response, bool hasCommandsPending)
		{
			_token = token;
			_id = id;
			_type = type;
			_response = response;
			// The caller computes hasCommandsPending when the event is built. The flag does not
			// update when other uploads finish later.
			_hasCommandsPending = hasCommandsPending;
		}
		/// <summary>
		/// The recorder ID
		/// </summary>
		public Guid ID { get { return _id; } }
		/// <summary>
		/// The request Token
		/// </summary>
		public Guid Token { get { return _token; } }
		/// <summary>
		/// Type the recorder
		/// </summary>
		public Type Type { get { return _type; } }
		/// <summary>
		/// The response received from the upload
		/// </summary>
		public VideoOS.Shared.CommandHandling.Response Response { get { return _response; } }
		/// <summary>
		/// True if there is more pending requests for the same recorder
		/// </summary>
		public bool HasCommandsPending { get { return _hasCommandsPending; } }
	}
}
