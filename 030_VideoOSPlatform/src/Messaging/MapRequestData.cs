using System;

namespace VideoOS.Platform.Messaging
{
	/// <summary>
	/// The data of a Server.GetMapRequest: the map (its element id and the id of the element that
	/// holds it, as the map service reads an element) that the server is asked for.
	/// </summary>
	[Serializable]
	public class MapRequestData
	{
		public string MapId { get; set; }

		public string VisualOwnerId { get; set; }
	}
}
