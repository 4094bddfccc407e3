using System;

namespace VideoOS.Platform.Messaging
{
	/// <summary>
	/// This ExternalMessageFilter is a special case of ExternalMessage filter that only filters on FQID kind
	/// </summary>
	public class KindFilter : MessageFilter
	{
		/// <summary>
		/// Only the Kind of the message's RelatedFQID is compared. The destination and sender are
		/// ignored.
		/// </summary>
		private Guid _kind;

		/// <summary>
		/// Standard Constructor for KindFilter.
		/// </summary>
		///<param name = "kind">The FQID.Kind a matching event must have</param>		
		public KindFilter(Guid kind)
		{
			_kind = kind;
		}

		/// <summary>
		/// This function is overriden to cause incoming server ExternalMessages matching the filter to be delivered.
		/// </summary>
		/// <param name="message">The external server message that needs evaluation</param>		
		/// <param name="destination">The FQID the subscriber will receive messages relative to</param>		
		/// <param name="sender">The component, which transmitted the message</param>		
		/// <returns>true: if message match requirements for filter</returns>
		public override bool Match(Message message, FQID destination, FQID sender)
		{
			// Messages without a related FQID never match, even when _kind is Guid.Empty.
			if (message.RelatedFQID == null)
				return false;
			return (message.RelatedFQID.Kind == _kind);
		}
	}
}
