using System;
using System.Xml;
using VideoOS.Common.Definition.Schema;
using VideoOS.Common.Definition.Schema.Driver;
using System.Collections.ObjectModel;

namespace VideoOS.Common.Definition
{
    /// <summary>
    /// This class represents a collection of DeviceDefinition classes
    /// </summary>
    public class DeviceDefinitionCollection : KeyedCollection<Guid, DeviceDefinition>
    {
        /// <summary>
        /// Gets the key from an Item.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <returns></returns>
        protected override Guid GetKeyForItem(DeviceDefinition item)
        {
            // The key is parsed from ID on every lookup. Two devices with the same ID make Add
            // throw ArgumentException, and an ID that is not a GUID throws FormatException.
            return item.Id;
        }
    }

    /// <summary>
    /// This class represents the device element in the VideoOS Hardware Definition Schema.
    /// </summary>
    public class DeviceDefinition
    {
        private MainDefinition _mainDefinition;
        private deviceType _device;

        private DevicePtzSettings ptzSettings;
        private StreamDefinitionCollection _streams;
        private CapabilitiesCollection _capabilities;

        /// <summary>
        /// Constructor used by xml deserializer
        /// </summary>
        /// <param name="mainDefinition"></param>
        /// <param name="device"></param>
        public DeviceDefinition(MainDefinition mainDefinition, deviceType device)
        {
            this._mainDefinition = mainDefinition;
            this._device = device;
        }

        /// <summary>
        /// Property for accessing the Main definition class.
        /// </summary>
        public MainDefinition MainDefinition
        {
            get { return this._mainDefinition; }
        }

		/// <summary>
		/// Property for accessing the underlying Xml schema class.
		/// </summary>
		public deviceType Base
		{
			get { return this._device; }
		}

        /// <summary>
        /// Gets the id/guid of the device.
        /// </summary>
        /// <value>The id.</value>
        public Guid Id
        {
            // Each call parses the string again, so a change to Base.ID shows up here, but the
            // collection key is not refreshed by such a change.
            get { return new Guid(this._device.ID); }
        }

        /// <summary>
        /// Gets or sets the Device hwid.
        /// </summary>
        /// <value>The Device hwid.</value>
        public DeviceHwid Hwid
        {
            // The hwid must have at least three parts. A missing capabilities element throws
            // NullReferenceException.
            get { return new DeviceHwid(this._device.capabilities.hwid); }
            set { this._device.capabilities.hwid = value.Text; }
        }

        /// <summary>
        /// Gets the PTZ settings of the device.
        /// NOTE! Can be null if device has no PTZ settings.
        /// </summary>
        /// <value>The PTZ settings of device or null if none.</value>
        public DevicePtzSettings PTZSettings
        {
            get
            {
                // This check comes before the cache, so once ptzsettings is cleared the getter
                // returns null even if a wrapper was cached earlier.
                if (this._device.ptzsettings == null)
                    return null;

                if (this.ptzSettings != null)
                    return this.ptzSettings;

                // The lock on this instance is shared with Capabilities and Streams, so only one
                // of the three is built at a time.
                lock (this)
                {
                    if (this.ptzSettings == null)
                        this.ptzSettings = new DevicePtzSettings(this._mainDefinition, this._device.ptzsettings);

                    return this.ptzSettings;
                }
            }
        }

        /// <summary>
        /// Gets the capabilities of the device.
        /// NOTE! Can be null if the device and hardware has no capabilities.
        /// </summary>
        /// <value>The capabilities or null if no capabilities.</value>
        public CapabilitiesCollection Capabilities
        {
            get
            {
                if (this._capabilities != null)
                    return this._capabilities;

                lock (this)
                {
                    if (this._capabilities == null)
                        this._capabilities = new CapabilitiesCollection(this._mainDefinition, this._device.capabilities);

                    return this._capabilities;
                }
            }
        }

        /// <summary>
        /// Gets the streams of the device.
        /// </summary>
        /// <value>The streams of device.</value>
        public StreamDefinitionCollection Streams
        {
            get
            {
                if (this._streams != null)
                    return this._streams;

                lock (this)
                {
                    if (this._streams == null)
                    {
                        // The collection is filled before it is stored in the field, since the
                        // first check reads the field outside the lock.
                        StreamDefinitionCollection streams = new StreamDefinitionCollection();

                        // When there are no streams, the collection is empty rather than null.
                        if (this._device.streams != null)
                        {
                            foreach (streamType s in this._device.streams)
                            {
                                streams.Add(new StreamDefinition(this, s));
                            }
                        }
                        this._streams = streams;
                    }
                    return this._streams;
                }
            }
        }
    }
}
