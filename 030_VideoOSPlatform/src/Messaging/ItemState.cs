using System;

namespace VideoOS.Platform.Messaging
{
	/// <summary>
	/// Item State on server.
	/// This object is serializable and can be sent with Messages.
	/// </summary>
	[Serializable]
	public class ItemState
	{
		/// <summary>
		/// The type of FQID (id) for the item that contains state info.
		/// </summary>
		public FQID FQID;

		/// <summary>
		/// The state (string), e.g. ItemState.RunningState, ItemState.StoppedState, ItemState.ErrorState, ItemState.StartingState, ItemState.UnknownState
		/// </summary>
		public string State;
	}
}
