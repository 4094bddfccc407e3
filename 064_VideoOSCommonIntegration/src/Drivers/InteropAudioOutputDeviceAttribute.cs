using System;

namespace VideoOS.Common.Integration.Drivers
{
	/// <summary>
	/// Use this attribute to mark classes as IAudioOutputDevice implemenation. 
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = true)]
	public sealed class InteropAudioOutputDeviceAttribute : InteropAttribute
	{
		/// <summary>
		/// Empty constructor for InteropAudioOutputDeviceAttribute
		/// </summary>
		public InteropAudioOutputDeviceAttribute() : base() { }

		/// <summary>
		/// Constructor for InteropAudioOutputDeviceAttribute
		/// </summary>
		public InteropAudioOutputDeviceAttribute(string schemaId) : base(schemaId) { }

		/// <summary>
		/// Constructor for InteropAudioOutputDeviceAttribute
		/// </summary>
		/// <param name="schemaIds">Schema ids</param>
		public InteropAudioOutputDeviceAttribute(string[] schemaIds) : base(schemaIds) { }
	}
}
