using System;

namespace VideoOS.Common.Integration.Drivers
{
	/// <summary>
	/// Attribute to be placed on class being driver for DRARIVEL features.
	/// GUID and version defined on the attribute shall match the GUID defined in driver descriptor XML file under 'Device drivers'.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, Inherited=false)] 
	public sealed class DriverAttribute : Attribute 
	{
		private Guid _guid;
		private int _majorVer;
		private int _minorVer;
		
		/// <summary>
		/// Constructed from GUID string 'XXXXXXXX-XXXX-XXXX-XXXX-XXXXXXXXXXXX' and version (major, minor).
		/// In the driver descriptor file the version is hex string ('0001').
		/// </summary>
		/// <param name="guid"></param>
		/// <param name="majorVer"></param>
		/// <param name="minorVer"></param>
		public DriverAttribute(string guid, int majorVer, int minorVer)
		{
			// Throws FormatException for a string that is not a Guid, at the point where the
			// attribute is read through reflection.
			_guid = new Guid(guid);
			// Stored as plain integers, whereas the descriptor file writes the version as a hex
			// string, so the two must be compared after conversion.
			_majorVer = majorVer;
			_minorVer = minorVer;
		}

		/// <summary>
		/// GUID - shall match corresponding GUID in the XML file
		/// </summary>
		public Guid Guid
		{
			get
			{
				return _guid;
			}
		}
		/// <summary>
		/// Driver major version (integer value) - shall match majorVersion with corresponding GUID in the XML file
		/// </summary>
		public int MajorVer
		{
			get
			{
				return _majorVer;
			}
		}
		/// <summary>
		/// Driver minor version (integer value) - shall match minorVersion with corresponding GUID in the XML file
		/// </summary>
		public int MinorVer
		{
			get
			{
				return _minorVer;
			}
		}
	}

	/// <summary>
	/// Attribute to be placed on a DRARIVEL driver interface definition.
	/// </summary>
	[AttributeUsage(AttributeTargets.Interface, Inherited=false)] 
	public sealed class DriverInterfaceAttribute : Attribute 
	{
		private Guid _guid;
		
		/// <summary>
		/// Constructed from GUID string 'XXXXXXXX-XXXX-XXXX-XXXX-XXXXXXXXXXXX'.
		/// </summary>
		/// <param name="guid"></param>
		public DriverInterfaceAttribute(string guid)
		{
			// A malformed string throws when the attribute is read, not when the code is compiled.
			_guid = new Guid(guid);
		}

		/// <summary>
		/// GUID - shall match corresponding GUID of the DRARIVEL driver interface
		/// </summary>
		public Guid Guid
		{
			get
			{
				return _guid;
			}
		}
	}
}
