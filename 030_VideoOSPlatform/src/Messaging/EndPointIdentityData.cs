using System;

namespace VideoOS.Platform.Messaging
{
	/// <summary>
	/// Description       : This object must be sent as data in a TransmitMessage, with messageId: EndPointToIdentity. 
	/// The property IdentityName can be empty string, in which case the identity of the connected end point will be removed.
	/// </summary>
	[Serializable]
	public class EndPointIdentityData
	{
		/// <summary>
		/// The fqid (configured item) for the connected EndPoint.
		/// </summary>
		public FQID EndPointFQID;

		/// <summary>
		/// The identity name (empty string means remove identity).
		/// </summary>
		public string IdentityName;
	}
}
