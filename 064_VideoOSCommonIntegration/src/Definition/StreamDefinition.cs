namespace VideoOS.Common.Integration.Definition
{
    using System;
    using System.Diagnostics;

    /// <summary>
    /// Provides access to a stream definition
    /// </summary>
    public class StreamDefinition
    {
        private DeviceDefinition deviceDefinition;
        private Schema.streamType stream;
        private CapabilitiesCollection capabilities;

        /// <summary>
        /// Initializes a new instance of the StreamDefinition class
        /// </summary>
        /// <param name="deviceDefinition">
        /// The device definition this stream definition belongs to
        /// </param>
        /// <param name="streamType">
        /// The stream that this object supplies access to
        /// </param>
        internal StreamDefinition(DeviceDefinition deviceDefinition, Schema.streamType streamType)
        {
            this.deviceDefinition = deviceDefinition;
            stream = streamType;
        }

        /// <summary>
        /// Gets the main definition this stream definition belongs to
        /// </summary>
        public MainDefinition MainDefinition
        {
            get
            {
                return deviceDefinition.MainDefinition;
            }
        }

        /// <summary>
        /// Gets the device definition this stream definition belongs to
        /// </summary>
        public DeviceDefinition DeviceDefinition
        {
            [DebuggerStepThrough]
            get { return deviceDefinition; }
        }

        /// <summary>
        /// Gets the underlying xml serializable version of the definition
        /// </summary>
        public Schema.streamType Base
        {
            [DebuggerStepThrough]
            get { return stream; }
        }

        /// <summary>
        /// Gets the Name
        /// </summary>
        public string Name
        {
            [DebuggerStepThrough]
            get { return stream.name; }
        }

        /// <summary>
        /// Gets the DisplayName in the default language of the client installed on the machine
        /// </summary>
        public string DisplayNameResolved
        {
            get
            {
                return Base.displayname.Resolve();
            }
        }

        /// <summary>
        /// Gets or sets the hwid
        /// </summary>
        public StreamHwid Hwid
        {
            // A new StreamHwid is built on every call; the key used by the collection is not
            // updated if the hwid is set later.
            get { return new StreamHwid(stream.capabilities.hwid); }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }

                stream.capabilities.hwid = value.Text;
            }
        }

        /// <summary>
        /// Gets the ReferenceId of the stream definition.
        /// <para>The id is used to form relations between an instance of a stream and this definition.</para>
        /// </summary>
        public Guid ReferenceId
        {
            [DebuggerStepThrough]
            get { return new Guid(stream.referenceid); }
        }

        /// <summary>
        /// Gets the type of the stream
        /// </summary>
        public Guid StreamType
        {
            get
            {
                if ((stream.streamtype != null) && (stream.streamtype != string.Empty))
                {
                    // Throws FormatException if the text is not a valid Guid; null or empty gives
                    // Guid.Empty.
                    return new Guid(stream.streamtype);
                }
                return Guid.Empty;
            }
        }

        /// <summary>
        /// Gets the capabilities for this stream
        /// <para>Note that the hwid of what is returned may not match the hwid of the stream - the match may be on a higher level in the XML tree.</para>
        /// <para>However if you use the ResolveCapabilityValue etc. methods you are guaranteed that the hwid reflect the stream.</para>
        /// </summary>
        public CapabilitiesCollection Capabilities
        {
            get
            {
                if (capabilities != null)
                {
                    return capabilities;
                }

                lock(this)
                {
                    if (capabilities != null)
                    {
                        return capabilities;
                    }

                    // Built once under a lock, using the same double-checked pattern as
                    // MainDefinition.Events.
                    capabilities = new CapabilitiesCollection(MainDefinition, stream.capabilities);
                    return capabilities;
                }
            }
        }
    }
}
