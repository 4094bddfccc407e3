using System;

namespace VideoOS.Common.Integration.Drivers
{
	/// <summary>
	/// Use this attribute to mark classes as IHardwareDriver implemenation. 
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = true)]
	public sealed class InteropHardwareDriverAttribute : InteropAttribute
	{
		/// <summary>
		/// Empty constructor for InteropHardwareDriverAttribute
		/// </summary>
		public InteropHardwareDriverAttribute() : base() { }

		/// <summary>
		/// Constructor for InteropHardwareDriverAttribute
		/// </summary>
		public InteropHardwareDriverAttribute(string schemaId) : base(schemaId) { }

		/// <summary>
		/// Constructor for InteropHardwareDriverAttribute
		/// </summary>
		/// <param name="schemaIds">Schema ids</param>
		public InteropHardwareDriverAttribute(string[] schemaIds) : base(schemaIds) { }
	}
}
