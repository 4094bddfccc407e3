using VideoOS.Common.Definition.Schema;
using System.Collections.ObjectModel;
using VideoOS.Common.Definition.Schema.Plugin;

namespace VideoOS.Common.Definition
{
    /// <summary>
	/// This class represents a collection of streams.
    /// </summary>
    public class StreamDefinitionCollection : Collection<StreamDefinition>
    {
    }

    /// <summary>
    /// This class represents a stream.
    /// </summary>
    public class StreamDefinition
    {
        private DeviceDefinition deviceDefinition;
        /// <summary>
        /// The stream element is shared with the owning document, so setting Hwid edits the
        /// definition that gets saved.
        /// </summary>
        streamType stream;
        CapabilitiesCollection capabilities;

		/// <summary>
		/// Internal Constructor used by Xml deserialzer
		/// </summary>
		/// <param name="deviceDefinition"></param>
		/// <param name="streamType"></param>
        internal StreamDefinition(DeviceDefinition deviceDefinition, streamType streamType)
        {
            this.deviceDefinition = deviceDefinition;
            this.stream = streamType;
        }
		
		/// <summary>
		/// Property for accessing the Main definition class.
		/// </summary>
		public MainDefinition MainDefinition
		{
			get { return this.deviceDefinition.MainDefinition; }
		}
        
        /// <summary>
		/// Property for accessing the Device definition class.
        /// </summary>
        public DeviceDefinition DeviceDefinition
        {
            get { return this.deviceDefinition; }
        }
		/// <summary>
		/// Property for accessing the underlying Xml schema class.
		/// </summary>
		public streamType Base
		{
			get { return this.stream; }
		}

        /// <summary>
		/// Property for accessing name string of the stream.
        /// </summary>
        public string Name
        {
            get { return this.stream.name; }
        }

        /// <summary>
        /// Gets or sets the hwid.
        /// </summary>
        /// <value>The hwid.</value>
        public StreamHwid Hwid
        {
            // Each read parses again into a new StreamHwid, so changing the returned object does
            // nothing until it is assigned back.
            get { return new StreamHwid(this.stream.capabilities.hwid); }
            // A null value throws here, and a null capabilities element on the stream throws as
            // well.
            set { this.stream.capabilities.hwid = value.Text; }
        }

        /// <summary>
        /// Gets the capabilities of the stream.
        /// NOTE! Can be null if the stream, device and hardware has no capabilities.
        /// </summary>
        /// <value>The capabilities or null if no capabilities.</value>
        public CapabilitiesCollection Capabilities
        {
            get
            {
                // Double-checked lazy creation: the first check skips the lock once the collection
                // exists, and the second check inside the lock stops two threads from both
                // building it.
                if (this.capabilities != null)
                    return this.capabilities;

                lock (this)
                {
                    if (this.capabilities == null)
                   		this.capabilities = new CapabilitiesCollection(this.MainDefinition, this.stream.capabilities);

                    return this.capabilities;
                }
            }
        }
    }
}
