using System;

namespace VideoOS.Common.Integration.Drivers
{
	/// <summary>
	/// Use this attribute to mark classes as IAudioInputDevice implemenation. 
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = true)]
	public sealed class InteropAudioInputDeviceAttribute : InteropAttribute
	{
		/// <summary>
		/// Empty constructor for InteropAudioInputDeviceAttribute
		/// </summary>
		public InteropAudioInputDeviceAttribute() : base() { }

		/// <summary>
		/// Constructor for InteropAudioInputDeviceAttribute
		/// </summary>
		public InteropAudioInputDeviceAttribute(string schemaId) : base(schemaId) { }

		/// <summary>
		/// Constructor for InteropAudioInputDeviceAttribute
		/// </summary>
		/// <param name="schemaIds">Schema ids</param>
		public InteropAudioInputDeviceAttribute(string[] schemaIds) : base(schemaIds) { }
	}
}
