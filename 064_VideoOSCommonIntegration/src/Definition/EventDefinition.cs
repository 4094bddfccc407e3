using System;
using System.Diagnostics;

using VideoOS.Common.Integration.Definition.Schema;

namespace VideoOS.Common.Integration.Definition
{
    /// <summary>
    /// Gets the event definition.
    /// </summary>
    public class EventDefinition
    {
        #region Private fields

        private MainDefinition mainDefinition;
        private eventType @event;
        private CapabilitiesCollection capabilities;
        private MetaDataCollection metaData;

        #endregion

        #region Public properties

        /// <summary>
        /// Gets the MainDefinition.
        /// </summary>
        /// <value>The MainDefinition.</value>
        public MainDefinition MainDefinition
        {
            [DebuggerStepThrough]
            get { return mainDefinition; }
        }

        /// <summary>
        /// Gets the XML-serializable base object.
        /// </summary>
        /// <value>The base.</value>
        public eventType Base
        {
            [DebuggerStepThrough]
            get { return @event; }
        }

        /// <summary>
        /// Gets the capabilities.
        /// </summary>
        /// <value>The capabilities.</value>
        public CapabilitiesCollection Capabilities
        {
            get
            {
                // Same double-checked lazy pattern as MetaData; both lock this instance, so
                // building one waits on the other.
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
                    // A null capabilities element gives an empty collection rather than an error.
                    capabilities = new CapabilitiesCollection(mainDefinition, @event.capabilities);
                    return capabilities;
                }
            }
        }

        /// <summary>
        /// Gets the metadata.
        /// </summary>
        /// <value>The meta data.</value>
        public MetaDataCollection MetaData
        {
            get
            {
                if (metaData != null)
                {
                    return metaData;
                }
                lock (this)
                {
                    if (metaData != null)
                    {
                        return metaData;
                    }
                    // A null metadata array yields an empty collection.
                    metaData = new MetaDataCollection(mainDefinition, @event.metadata);
                    return metaData;
                }
            }
        }

        #endregion

        #region Constructors and destructor

        /// <summary>
        /// Initializes a new instance of the <see cref="EventDefinition"/> class. Used to create a <see cref="EventDefinition"/> based on the definition of a event type.
        /// </summary>
        /// <param name="mainDefinition">The main definition.</param>
        /// <param name="event">The event.</param>
        public EventDefinition(MainDefinition mainDefinition, eventType @event)
        {
            this.mainDefinition = mainDefinition;
            this.@event = @event;
        }
        #endregion
 
        #region Public properties

        /// <summary>
        /// Gets a value indicating whether this event is dynamic. Dynamic events are generated as a result of extensibility code.
        /// </summary>
        /// <value><c>true</c>If the event is dynamic, otherwise <c>false</c>.</value>
        public bool IsDynamic
        {
            // Only the text "True" in any casing counts; a missing attribute or any other value
            // means not dynamic.
            [DebuggerStepThrough]
            get { return String.Equals("True", @event.dynamic, StringComparison.OrdinalIgnoreCase); }
        }

        /// <summary>
        /// Gets the reference id.
        /// </summary>
        /// <value>The reference id.</value>
        public Guid ReferenceId
        {
            [DebuggerStepThrough]
            get { return new Guid(@event.referenceid); }
            // Rewrites the XML, so the key this event had in an EventDefinitionCollection no
            // longer matches once it is held there.
            set { @event.referenceid = value.ToString(); }
        }

        /// <summary>
        /// Gets a value indicating whether this instance has counter event.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance has counter event; otherwise, <c>false</c>.
        /// </value>
        public bool HasCounterEvent
        {
            [DebuggerStepThrough]
            get { return @event.countereventreferenceid != null; }
        }

        /// <summary>
        /// Gets or sets the counter event reference id.
        /// </summary>
        /// <value>The counter event reference id.</value>
        public Guid CounterEventReferenceId
        {
            // Without a counter event the event's own reference id is returned, so callers that
            // need to tell the cases apart must check HasCounterEvent first.
            get { return @event.countereventreferenceid == null ? new Guid(@event.referenceid) : new Guid(@event.countereventreferenceid); }
            set { @event.countereventreferenceid = value.ToString(); }
        }

        /// <summary>
        /// Gets the hardware id.
        /// </summary>
        /// <value>The hardware id.</value>
        public EventHwid Hwid
        {
            // Requires the capabilities element to be present; a null one throws on both get and
            // set.
            get { return new EventHwid(@event.capabilities.hwid); }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }
                @event.capabilities.hwid = value.Text;
            }
        }

        /// <summary>
        /// Gets the display name (as resolved).
        /// </summary>
        /// <value>The display name.</value>
        public string DisplayNameResolved
        {
            get { return DefinitionUtility.ResolveDisplayName(@event.displayname); }
        }

        /// <summary>
        /// Gets or sets the display name reference.
        /// </summary>
        /// <value>The display name reference.</value>
        public Guid DisplayNameReferenceId
        {
            // Requires a displayname element with a reference id; missing or malformed values
            // throw.
            get { return new Guid(@event.displayname.referenceid); }
            set { @event.displayname.referenceid = value.ToString(); }
        }
        #endregion
    }
}
