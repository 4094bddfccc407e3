using System;

namespace VideoOS.Common.Integration.Drivers
{
	/// <summary>
	/// Use this attribute to mark classes as IPtzCameraDevice implemenation. 
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = true)]
	public sealed class InteropPtzCameraDeviceAttribute : InteropAttribute
	{
		/// <summary>
		/// Empty constructor for InteropPtzCameraDeviceAttribute
		/// </summary>
		public InteropPtzCameraDeviceAttribute() : base() { }

		/// <summary>
		/// Constructor for InteropPtzCameraDeviceAttribute
		/// </summary>
		public InteropPtzCameraDeviceAttribute(string schemaId) : base(schemaId) { }

		/// <summary>
		/// Constructor for InteropPtzCameraDeviceAttribute
		/// </summary>
		/// <param name="schemaIds">Schema ids</param>
		public InteropPtzCameraDeviceAttribute(string[] schemaIds) : base(schemaIds) { }
	}
}
