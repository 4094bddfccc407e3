using System;
using VideoOS.Common.Media;

namespace VideoOS.Common.Drivers
{
	#region Driver attributes handling the plugin schema version

	/// <summary>
	/// Indicate that a class implements the hardware detection driver interface.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = true)]
	public sealed class InteropHardwareAutoDetectAttribute : InteropAttribute
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="InteropHardwareAutoDetectAttribute"/> class.
		/// </summary>
		public InteropHardwareAutoDetectAttribute() : base()
		{}
		/// <summary>
		/// Initializes a new instance of the <see cref="InteropHardwareAutoDetectAttribute"/> class.
		/// </summary>
		/// <param name="schemaVersion">The schema version.</param>
		public InteropHardwareAutoDetectAttribute(string schemaVersion) : base(schemaVersion)
		{}
		/// <summary>
		/// Initializes a new instance of the <see cref="InteropHardwareAutoDetectAttribute"/> class.
		/// </summary>
		/// <param name="schemaVersions">The schema versions.</param>
		public InteropHardwareAutoDetectAttribute(string[] schemaVersions) : base(schemaVersions)
		{}
	}

	/// <summary>
	/// Indicate that a class implements the hardware driver interface.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = true)]
	public sealed class InteropHardwareDriverAttribute : InteropAttribute
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="InteropHardwareDriverAttribute"/> class.
		/// </summary>
		public InteropHardwareDriverAttribute() : base()
		{}
		/// <summary>
		/// Initializes a new instance of the <see cref="InteropHardwareDriverAttribute"/> class.
		/// </summary>
		/// <param name="schemaVersion">The schema version.</param>
		public InteropHardwareDriverAttribute(string schemaVersion) : base(schemaVersion)
		{}
		/// <summary>
		/// Initializes a new instance of the <see cref="InteropHardwareDriverAttribute"/> class.
		/// </summary>
		/// <param name="schemaVersions">The schema versions.</param>
		public InteropHardwareDriverAttribute(string[] schemaVersions) : base(schemaVersions)
		{}
	}

	/// <summary>
	/// Indicate that a class implements the camera device driver interface.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = true)]
	public sealed class InteropCameraDeviceAttribute : InteropAttribute
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="InteropCameraDeviceAttribute"/> class.
		/// </summary>
		public InteropCameraDeviceAttribute() : base()
		{}
		/// <summary>
		/// Initializes a new instance of the <see cref="InteropCameraDeviceAttribute"/> class.
		/// </summary>
		/// <param name="schemaVersion">The schema version.</param>
		public InteropCameraDeviceAttribute(string schemaVersion) : base(schemaVersion)
		{}
		/// <summary>
		/// Initializes a new instance of the <see cref="InteropCameraDeviceAttribute"/> class.
		/// </summary>
		/// <param name="schemaVersions">The schema versions.</param>
		public InteropCameraDeviceAttribute(string[] schemaVersions) : base(schemaVersions)
		{}
	}

	/// <summary>
	/// Indicate that a class implements the PTZ camera device driver interface.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = true)]
	public sealed class InteropPtzCameraDeviceAttribute : InteropAttribute
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="InteropPtzCameraDeviceAttribute"/> class.
		/// </summary>
		public InteropPtzCameraDeviceAttribute() : base()
		{}
		/// <summary>
		/// Initializes a new instance of the <see cref="InteropPtzCameraDeviceAttribute"/> class.
		/// </summary>
		/// <param name="schemaVersion">The schema version.</param>
		public InteropPtzCameraDeviceAttribute(string schemaVersion) : base(schemaVersion)
		{}
		/// <summary>
		/// Initializes a new instance of the <see cref="InteropPtzCameraDeviceAttribute"/> class.
		/// </summary>
		/// <param name="schemaVersions">The schema versions.</param>
		public InteropPtzCameraDeviceAttribute(string[] schemaVersions) : base(schemaVersions)
		{}
	}

	/// <summary>
	/// Indicate that a class implements the input device driver interface.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = true)]
	public sealed class InteropInputDeviceDriverAttribute : InteropAttribute
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="InteropInputDeviceDriverAttribute"/> class.
		/// </summary>
		public InteropInputDeviceDriverAttribute() : base()
		{}
		/// <summary>
		/// Initializes a new instance of the <see cref="InteropInputDeviceDriverAttribute"/> class.
		/// </summary>
		/// <param name="schemaVersion">The schema version.</param>
		public InteropInputDeviceDriverAttribute(string schemaVersion) : base(schemaVersion)
		{}
		/// <summary>
		/// Initializes a new instance of the <see cref="InteropInputDeviceDriverAttribute"/> class.
		/// </summary>
		/// <param name="schemaVersions">The schema versions.</param>
		public InteropInputDeviceDriverAttribute(string[] schemaVersions) : base(schemaVersions)
		{}
	}

	/// <summary>
	/// Indicate that a class implements the output device driver interface.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = true)]
	public sealed class InteropOutputDeviceDriverAttribute : InteropAttribute
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="InteropOutputDeviceDriverAttribute"/> class.
		/// </summary>
		public InteropOutputDeviceDriverAttribute() : base()
		{}
		/// <summary>
		/// Initializes a new instance of the <see cref="InteropOutputDeviceDriverAttribute"/> class.
		/// </summary>
		/// <param name="schemaVersion">The schema version.</param>
		public InteropOutputDeviceDriverAttribute(string schemaVersion) : base(schemaVersion)
		{}
		/// <summary>
		/// Initializes a new instance of the <see cref="InteropOutputDeviceDriverAttribute"/> class.
		/// </summary>
		/// <param name="schemaVersions">The schema versions.</param>
		public InteropOutputDeviceDriverAttribute(string[] schemaVersions) : base(schemaVersions)
		{}
	}
	#endregion

	#region Deprecated attributes

	/// <summary>
	/// Declare a driver class.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, Inherited = false)]
	public sealed class DriverAttribute : Attribute
	{
		/// <summary>
		/// The fields are set only in the constructor and have no setters, so the attribute cannot
		/// change after it is built.
		/// </summary>
		private Guid _guid;
		private int _majorVer;
		private int _minorVer;

		/// <summary>
		/// Initializes a new instance of the <see cref="DriverAttribute"/> class.
		/// </summary>
		/// <param name="guid">The driver GUID.</param>
		/// <param name="majorVer">The major version.</param>
		/// <param name="minorVer">The minor version.</param>
		public DriverAttribute(string guid, int majorVer, int minorVer)
		{
			// Guid(string) throws FormatException on text that is not a GUID and
			// ArgumentNullException on null, so a bad literal fails only when the attribute is
			// read through reflection, not at compile time.
			_guid = new Guid(guid);
			_majorVer = majorVer;
			_minorVer = minorVer;
		}
		/// <summary>
		/// Gets the driver GUID.
		/// </summary>
		/// <value>The driver GUID.</value>
		public Guid Guid
		{
			get { return _guid; }
		}
		/// <summary>
		/// Gets the major version.
		/// </summary>
		/// <value>The major version.</value>
		public int MajorVer
		{
			get { return _majorVer; }
		}
		/// <summary>
		/// Gets the minor version.
		/// </summary>
		/// <value>The minor version.</value>
		public int MinorVer
		{
			get { return _minorVer; }
		}
	}

	/// <summary>
	/// Declare a driver interface.
	/// </summary>
	[AttributeUsage(AttributeTargets.Interface, Inherited = false)]
	public sealed class DriverInterfaceAttribute : Attribute
	{
		/// <summary>
		/// Same rule as DriverAttribute: the GUID is parsed once in the constructor, and a bad
		/// string throws when the attribute is read.
		/// </summary>
		private Guid _guid;

		/// <summary>
		/// Initializes a new instance of the <see cref="DriverInterfaceAttribute"/> class.
		/// </summary>
		/// <param name="guid">The driver interface GUID.</param>
		public DriverInterfaceAttribute(string guid)
		{
			// A malformed or null string throws here, at the point where the attribute is
			// instantiated through reflection.
			_guid = new Guid(guid);
		}
		/// <summary>
		/// Gets the driver interface GUID.
		/// </summary>
		/// <value>The driver interface GUID.</value>
		public Guid Guid
		{
			get { return _guid; }
		}
	}

	/// <summary>
	/// Declare a device driver class.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, Inherited = false)]
	public class DeviceDriverAttribute : Attribute
	{
		/// <summary>
		/// This class is not sealed so that MediaStreamDeviceAttribute can derive from it and reuse
		/// the GUID parsing.
		/// </summary>
		private Guid _guid;

		/// <summary>
		/// Initializes a new instance of the <see cref="DeviceDriverAttribute"/> class.
		/// </summary>
		/// <param name="guid">The device driver GUID.</param>
		public DeviceDriverAttribute(string guid)
		{
			// Both this class and MediaStreamDeviceAttribute parse here, so both throw the same
			// way on a bad string.
			_guid = new Guid(guid);
		}
		/// <summary>
		/// Gets the device driver GUID.
		/// </summary>
		/// <value>The device driver GUID.</value>
		public Guid Guid
		{
			get { return _guid; }
		}
	}

	/// <summary>
	/// Declare a media stream device.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, Inherited = false)]
	public sealed class MediaStreamDeviceAttribute : DeviceDriverAttribute
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="MediaStreamDeviceAttribute"/> class.
		/// </summary>
		/// <param name="guid">The guid.</param>
		public MediaStreamDeviceAttribute(string guid) : base(guid)
		{}
	}

	/// <summary>
	/// Declare a plugin class.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, Inherited = false)]
	public sealed class PluginAttribute : Attribute
	{
		private Guid _guid;
		/// <summary>
		/// This field is not set by any constructor, so it stays false unless the named property
		/// IsSingleton is given in the attribute usage.
		/// </summary>
		private bool _isSingleton;
		/// <summary>
		/// The array is stored as given, with no copy, so a caller holding the same array sees any
		/// change made through FrameTypesAccepted.
		/// </summary>
		private Type[] _frameTypesAccepted;

		/// <summary>
		/// Initializes a new instance of the <see cref="PluginAttribute"/> class.
		/// </summary>
		/// <param name="guid">The plugin GUID.</param>
		public PluginAttribute(string guid) : this(guid, new Type[] {typeof(IFrame)})
		{}
		/// <summary>
		/// Initializes a new instance of the <see cref="PluginAttribute"/> class.
		/// </summary>
		/// <param name="guid">The plugin interface GUID.</param>
		/// <param name="frameTypeAccepted">The type of the frame accepted by the plugin.</param>
		public PluginAttribute(string guid, Type frameTypeAccepted) : this(guid, new Type[]{frameTypeAccepted})
		{}
		/// <summary>
		/// Initializes a new instance of the <see cref="PluginAttribute"/> class.
		/// </summary>
		/// <param name="guid">The plugin interface GUID.</param>
		/// <param name="frameTypesAccepted">The type of the frames accepted by the plugin.</param>
		public PluginAttribute(string guid, Type[] frameTypesAccepted)
		{
			// A null frameTypesAccepted is stored as null and is not replaced by the IFrame
			// default.
			_guid = new Guid(guid);
			_frameTypesAccepted = frameTypesAccepted;
		}
		/// <summary>
		/// Gets the plugin GUID.
		/// </summary>
		/// <value>The plugin GUID.</value>
		public Guid Guid
		{
			get { return _guid; }
		}
		/// <summary>
		/// Gets the frame types accepted by the plugin.
		/// </summary>
		/// <value>The frame types accepted by the plugin.</value>
		public Type[] FrameTypesAccepted
		{
			// This returns the stored array itself, not a copy.
			get { return _frameTypesAccepted; }
		}
		/// <summary>
		/// Gets or sets a value indicating whether an plugin instance is a singleton.
		/// </summary>
		/// <value><c>true</c> if the plugin is a singleton; otherwise, <c>false</c>.</value>
		public bool IsSingleton
		{
			// IsSingleton has a public setter, unlike the other members, so it can be set as a
			// named argument such as IsSingleton = true.
			get { return _isSingleton; }
			set { _isSingleton = value; }
		}
	}

	/// <summary>
	/// Declare a frame group consumer class.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, Inherited = false)]
	public sealed class FrameGroupConsumerAttribute : Attribute
	{
		private Guid _guid;

		/// <summary>
		/// Initializes a new instance of the <see cref="FrameGroupConsumerAttribute"/> class.
		/// </summary>
		/// <param name="guid">The frame consumer interface GUID.</param>
		public FrameGroupConsumerAttribute(string guid)
		{
			_guid = new Guid(guid);
		}
		/// <summary>
		/// Gets the frame consumer interface GUID.
		/// </summary>
		/// <value>The frame consumer interface GUID.</value>
		public Guid Guid
		{
			get { return _guid; }
		}
	}

	/// <summary>
	/// Declare a frame consumer class.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, Inherited = false)]
	public sealed class FrameConsumerAttribute : Attribute
	{
		private Guid _guid;
		/// <summary>
		/// As in PluginAttribute, the accepted types array is kept by reference.
		/// </summary>
		private Type[] _frameTypesAccepted;

		/// <summary>
		/// Initializes a new instance of the <see cref="FrameConsumerAttribute"/> class.
		/// </summary>
		/// <param name="guid">The frame consumer GUID.</param>
		public FrameConsumerAttribute(string guid) : this(guid, new Type[]{typeof(IFrame)})
		{}
		/// <summary>
		/// Initializes a new instance of the <see cref="FrameConsumerAttribute"/> class.
		/// </summary>
		/// <param name="guid">The frame consumer GUID.</param>
		/// <param name="frameTypesAccepted">The types of the frames accepted by the frame consumer.</param>
		public FrameConsumerAttribute(string guid, Type[] frameTypesAccepted)
		{
			// A bad GUID string throws here when the attribute is read through reflection.
			_guid = new Guid(guid);
			_frameTypesAccepted = frameTypesAccepted;
		}
		/// <summary>
		/// Gets the frame consumer GUID.
		/// </summary>
		/// <value>The frame consumer GUID.</value>
		public Guid Guid
		{
			get { return _guid; }
		}
		/// <summary>
		/// Gets the frame types accepted by the frame consumer.
		/// </summary>
		/// <value>The frame types accepted by the frame consumer.</value>
		public Type[] FrameTypesAccepted
		{
			get { return _frameTypesAccepted; }
		}
	}
	#endregion
}
