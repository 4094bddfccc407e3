using System;

namespace VideoOS.Common.Integration.Drivers
{
	/// <summary>
	/// Use this attribute to mark classes as IHardwareAutoDetect implemenation. 
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = true)]
	public sealed class InteropHardwareAutoDetectAttribute : InteropAttribute
	{
		/// <summary>
		/// Empty constructor for InteropHardwareAutoDetectAttribute
		/// </summary>
		public InteropHardwareAutoDetectAttribute() : base() { }

		/// <summary>
		/// Constructor for InteropHardwareAutoDetectAttribute
		/// </summary>
		public InteropHardwareAutoDetectAttribute(string schemaId) : base(schemaId) { }

		/// <summary>
		/// Constructor for InteropHardwareAutoDetectAttribute
		/// </summary>
		/// <param name="schemaIds">Schema ids</param>
		public InteropHardwareAutoDetectAttribute(string[] schemaIds) : base(schemaIds) { }
	}
}
