using System;

namespace VideoOS.Common.Integration.Drivers
{
	/// <summary>
	/// Use this attribute to mark classes as IMetadataDevice implemenation. 
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = true)]
	public sealed class InteropMetadataDeviceAttribute : InteropAttribute
	{
		/// <summary>
		/// Empty constructor for InteropMetadataDeviceAttribute
		/// </summary>
		public InteropMetadataDeviceAttribute() : base() { }

		/// <summary>
		/// Constructor for InteropMetadataDeviceAttribute
		/// </summary>
		public InteropMetadataDeviceAttribute(string schemaId) : base(schemaId) { }

		/// <summary>
		/// Constructor for InteropMetadataDeviceAttribute
		/// </summary>
		/// <param name="schemaIds">Schema ids</param>
		public InteropMetadataDeviceAttribute(string[] schemaIds) : base(schemaIds) { }
	}
}
