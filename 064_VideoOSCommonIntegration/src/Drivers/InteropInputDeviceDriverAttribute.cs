using System;

namespace VideoOS.Common.Integration.Drivers
{
	/// <summary>
	/// Use this attribute to mark classes as IInputDeviceDriver implemenation. 
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = true)]
	public sealed class InteropInputDeviceDriverAttribute : InteropAttribute
	{
		/// <summary>
		/// Empty constructor for InteropInputDeviceDriverAttribute
		/// </summary>
		public InteropInputDeviceDriverAttribute() : base() { }

		/// <summary>
		/// Constructor for InteropInputDeviceDriverAttribute
		/// </summary>
		public InteropInputDeviceDriverAttribute(string schemaId) : base(schemaId) { }

		/// <summary>
		/// Constructor for InteropInputDeviceDriverAttribute
		/// </summary>
		/// <param name="schemaIds">Schema ids</param>
		public InteropInputDeviceDriverAttribute(string[] schemaIds) : base(schemaIds) { }
	}
}
