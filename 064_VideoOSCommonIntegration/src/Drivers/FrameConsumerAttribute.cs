/*
 * Marks a class as a frame consumer, carrying the GUID that identifies it and the frame types it
 * accepts, for code that reads the attribute by reflection. Inherited is false, so only the marked
 * class itself carries it.
 */
using System;

namespace VideoOS.Common.Integration.Drivers
{
	/// <summary>
	/// Use this attribute to mark classes as IFrameConsumer(2) implemenations. 
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, Inherited = false)]
	public sealed class FrameConsumerAttribute : Attribute
	{
		/// <summary>
		/// Holds a one-element array containing IFrame when the single-argument constructor is
		/// used.
		/// </summary>
		private Guid _guid;
		private Type[] _frameTypesAccepted;

		/// <summary>
		/// Constructor for FrameConsumerAttribute
		/// </summary>
		public FrameConsumerAttribute(string guid):this(guid, new Type[] {typeof(VideoOS.Common.Integration.Media.IFrame)})
		{
		}

		/// <summary>
		/// Constructor for FrameConsumerAttribute
		/// </summary>
		public FrameConsumerAttribute(string guid, Type[] frameTypesAccepted)
		{
			// The text is parsed when the attribute is instantiated, so a malformed value throws
			// FormatException at that point.
			_guid = new Guid(guid);
			// Stored and returned by reference; the getter hands out this same array.
			_frameTypesAccepted = frameTypesAccepted;
		}

		/// <summary>
		/// Guid of the consumer - must be the same as implemented in the Consumer.
		/// </summary>
		public Guid Guid
		{
			get { return _guid; }
		}

		/// <summary>
		/// Which frame types this consumer accepts
		/// </summary>
		public Type[] FrameTypesAccepted
		{
			get { return _frameTypesAccepted; }
		}
	}
}
