using System;

namespace VideoOS.Common.Integration.Drivers
{
	/// <summary>
	/// Use this attribute to mark classes as ICameraDevice implemenation. 
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = true)]
	public sealed class InteropCameraDeviceAttribute : InteropAttribute
	{
		/// <summary>
		/// Empty constructor for InteropCameraDeviceAttribute
		/// </summary>
		public InteropCameraDeviceAttribute() : base() { }

		/// <summary>
		/// Constructor for InteropCameraDeviceAttribute
		/// </summary>
		public InteropCameraDeviceAttribute(string schemaId) : base(schemaId) { }

		/// <summary>
		/// Constructor for InteropCameraDeviceAttribute
		/// </summary>
		/// <param name="schemaIds">Schema ids</param>
		public InteropCameraDeviceAttribute(string[] schemaIds) : base(schemaIds) { }
	}
}
