using System;
using System.Diagnostics;

using VideoOS.Common.Integration.Definition.Schema;

namespace VideoOS.Common.Integration.Definition
{
    /// <summary>
    /// Gets the metadataitem definition.
    /// </summary>
    public class MetadataItemDefinition
    {
        #region Private fields

        /// <summary>
        /// Shared by this item and the parent device; MainDefinition is always read through it, so
        /// it must be non-null before that property is used.
        /// </summary>
        private DeviceDefinition deviceDefinition;
        private metadataitemType MetadataItem;
        private CapabilitiesCollection capabilities;

        #endregion

        #region Constructors and destructor

        internal MetadataItemDefinition(DeviceDefinition deviceDefinition, metadataitemType MetadataItemType)
        {
            this.deviceDefinition = deviceDefinition;
            MetadataItem = MetadataItemType;
        }

        #endregion

        #region Public properties

        /// <summary>
        /// Gets the MainDefinition.
        /// </summary>
        /// <value>The MainDefinition.</value>
        public MainDefinition MainDefinition
        {
            get
            {
                return deviceDefinition.MainDefinition;
            }
        }

        /// <summary>
        /// Gets the device definition.
        /// </summary>
        /// <value>The device definition.</value>
        public DeviceDefinition DeviceDefinition
        {
            [DebuggerStepThrough]
            get { return deviceDefinition; }
        }

        /// <summary>
        /// Gets the XML-serializable base object.
        /// </summary>
        /// <value>The base.</value>
        public metadataitemType Base
        {
            [DebuggerStepThrough]
            get { return MetadataItem; }
        }

        /// <summary>
        /// Gets the name.
        /// </summary>
        /// <value>The name.</value>
        public string Name
        {
            [DebuggerStepThrough]
            get { return MetadataItem.name; }
        }

        /// <summary>
        /// Gets the display name (as resolved).
        /// </summary>
        /// <value>The display name.</value>
        public string DisplayNameResolved
        {
            get { return Base.displayname.Resolve(); }
        }

        /// <summary>
        /// Gets the hardware id.
        /// </summary>
        /// <value>The hardware ID.</value>
        public MetadataItemHwid Hwid
        {
            // A new wrapper is built on every read, so the returned object is a snapshot of the
            // hwid text; changing it does not change the definition until it is assigned back
            // through the setter.
            get { return new MetadataItemHwid(MetadataItem.capabilities.hwid); }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }
                // Only the text is stored, so the capabilities element of the metadata item must
                // exist before either accessor is used.
                MetadataItem.capabilities.hwid = value.Text;
            }
        }

        /// <summary>
        /// Gets the reference ID.
        /// </summary>
        /// <value>The reference ID.</value>
        public Guid ReferenceId
        {
            // Parsed on every read; a missing or malformed reference id surfaces here as an
            // exception rather than at construction.
            [DebuggerStepThrough]
            get { return new Guid(MetadataItem.referenceid); }
        }

        /// <summary>
        /// Gets the capabilities.
        /// </summary>
        /// <value>The capabilities.</value>
        public CapabilitiesCollection Capabilities
        {
            get
            {
                // Double-checked lazy creation: the unlocked read skips the lock once built, and
                // the second check under the lock keeps two threads from building separate
                // collections.
                if (capabilities != null)
                {
                    return capabilities;
                }
                lock (this)
                {
                    if (capabilities != null)
                    {
                        return capabilities;
                    }
                    // Built once from the XML capabilities at first access; later changes to the
                    // underlying XML array are not reflected in the cached collection.
                    capabilities = new CapabilitiesCollection(MainDefinition, MetadataItem.capabilities);
                    return capabilities;
                }
            }
        }

        #endregion
    }
}
