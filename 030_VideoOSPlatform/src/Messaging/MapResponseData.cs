using System;

namespace VideoOS.Platform.Messaging
{
	/// <summary>
	/// The data of a Server.GetMapResponse: the map that the server answers a Server.GetMapRequest
	/// with, which the message communication hands on to the client that asked.
	/// </summary>
	[Serializable]
	public class MapResponseData
	{
		public string Name { get; set; }

		/// <summary>
		/// The map's appearance as the map element holds it.
		/// </summary>
		public string DisplayXml { get; set; }
	}
}
