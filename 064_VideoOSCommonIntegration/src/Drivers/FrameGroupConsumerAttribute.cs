/*
 * Marks a class as a frame group consumer and carries its identifying GUID; subclasses do not
 * inherit it.
 */
using System;

namespace VideoOS.Common.Integration.Drivers
{
	/// <summary>
	/// Use this attribute to mark classes as IFrameGroupConsumer implemenations. 
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, Inherited = false)]
	public sealed class FrameGroupConsumerAttribute : Attribute
	{
		private Guid _guid;

		/// <summary>
		/// Constructor for FrameGroupConsumerAttribute
		/// </summary>
		/// <param name="guid">Guid of the consumer - must be the same as implemented in the Consumer.</param>
		public FrameGroupConsumerAttribute(string guid)
		{
			// Parsed at instantiation, so malformed text throws FormatException when the attribute
			// is read.
			_guid = new Guid(guid);
		}

		/// <summary>
		/// Guid of the consumer - must be the same as implemented in the Consumer.
		/// </summary>
		public Guid Guid
		{
			get { return _guid; }
		}
    }
}
