using System;
using System.Diagnostics;

namespace VideoOS.Common.Integration.Command
{
	/// <summary>
	/// Response for a device, wrapping the embedded device command response
	/// </summary>
	[Serializable]
	public class UpdateDeviceResponse : ResponseBase
	{
		/// <summary>
		/// Set only in the constructor; there is no setter, so the wrapped pair stays fixed for the
		/// life of the response.
		/// </summary>
		private Guid _deviceId;
		private ResponseBase _response;
		/// <summary>
		/// DeviceId in response
		/// </summary>
		public Guid DeviceId { [DebuggerStepThrough] get { return _deviceId ; } }
		/// <summary>
		/// Embedded device command response
		/// </summary>
		public ResponseBase Response { [DebuggerStepThrough] get { return _response; } }

		/// <summary>
		/// ResponseHandler constructor - used when cloning the response
		/// </summary>
		public UpdateDeviceResponse(Guid deviceId, ResponseBase response)
		{
			_deviceId = deviceId;
			_response = response;
		}
		/// <summary>
		/// string representation of the object
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			// The concrete type name is used, so a subclass prints its own name.
			string s = string.Format("{0} (DeviceId: {1})", GetType().Name, _deviceId);
			// A null embedded response is allowed, and then only the device ID is printed.
			if (_response != null)
				s += " -> " + _response.ToString();
			return s;
		}
	}
}
