using System;

namespace VideoOS.Common.Integration.Drivers
{
	/// <summary>
	/// Use this attribute to mark classes as IOutputDeviceDriver implemenation. 
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = true)]
	public sealed class InteropOutputDeviceDriverAttribute : InteropAttribute
	{
		/// <summary>
		/// Empty constructor for InteropOutputDeviceDriverAttribute
		/// </summary>
		public InteropOutputDeviceDriverAttribute() : base() { }

		/// <summary>
		/// Constructor for InteropOutputDeviceDriverAttribute
		/// </summary>
		public InteropOutputDeviceDriverAttribute(string schemaId) : base(schemaId) { }

		/// <summary>
		/// Constructor for InteropOutputDeviceDriverAttribute
		/// </summary>
		/// <param name="schemaIds">Schema ids</param>
		public InteropOutputDeviceDriverAttribute(string[] schemaIds) : base(schemaIds) { }
	}
}
