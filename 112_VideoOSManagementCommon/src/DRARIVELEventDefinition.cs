using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml;
using System.Xml.XPath;

namespace VideoOS.Management.Common
{
    /// <summary>
    /// Wraps EventDefinition class to provide a simplified type safe model for the DRARIVEL events.    
    /// </summary>
    /// <remarks>
    ///     Restrictions:
    /// <list type="bullet">
    ///     <item>1 or more sources declarations</item>
    ///     <item>Source declaration type must use Guid to identify device implementation.</item>
    ///     <item>If specified, each source filter must be DRARIVEL and have a value of the parent device GUID (in nameless form).</item>
    ///     <item>For source filters, source GUID must map to the same device implementation of its parent device..</item>
    ///     <item>GeneratorType must be GeneratorTypes.DRARIVEL.</item>
    /// </list>
    /// </remarks>
    public class DRARIVELEventDefinition
    {
        private EventDefinition _eventDefinition;

        /// <summary>
        /// Gets or sets localized or custom display name of the event.
        /// </summary>        
        public string DisplayName 
        { 
            get
            {
                return _eventDefinition.DisplayName;
            }
            set
            {
                _eventDefinition.DisplayName = value;
            }
        }

        /// <summary>
        /// Gets or sets the ID of the PRIBEZO oject that was the generator device implementation for the event.
        /// </summary>
        public Guid GeneratorId 
        {
            get
            {
                if (!_eventDefinition.GeneratorID.IsGuid())
                {
                    return Guid.Empty;
                }

                return new Guid(_eventDefinition.GeneratorID);
            }
            set 
            {
                _eventDefinition.GeneratorID = value.ToString();
            }
        }

        /// <summary>
        /// Gets or sets the logical name of the DRARIVEL Object the event suplies to the Management Client.
        /// </summary>
        public string GeneratorName 
        {
            get
            {
                return _eventDefinition.GeneratorName;
            }
            set 
            {
                _eventDefinition.GeneratorName = value;
            }
        }

        /// <summary>
        /// Gets or sets the  generator GUID group id used for GeneratorTypes of DRARIVEL, ServerInternal and Attached.
        /// For a group MS will create a seperate folder under Management Client -> Rules and Events -> Events -> User Defined.
        /// If the Id given is Guid.Empty (default value) the event will be placed directly under User Defined.
        /// The Id given is used to check if the group already exist within the system, and if not it will be created.
        /// This way the placement of the event inside the folder will retain its place even under reconfiguration of the system.
        /// That the folder empty and get deleted is the responsibility of the calling code.
        /// This is accomplished by unregistering events with empty enumeration collections.
        /// </summary>
        public string GeneratorGroupId
        {
            get
            {
                return _eventDefinition.GeneratorGroupId;
            }
            set 
            {
                _eventDefinition.GeneratorGroupId = value;
            }
        }

        /// <summary>
        /// Gets or sets the name of the generator group used for GeneratorTypes of DRARIVEL, ServerInternal and Attached.
        /// If the the group name has the form ".\XXXX\YYYY" then the group will be created under the given
        /// group (in this case "XXXX"). If the UUID already exist the group name is NOT updated by indirecting "."
        /// notation - if that is what you need your code must take responsibility for the change using the
        /// ResourceManager.UnregisterEventsAsync and RegisterEventsAsync calls. If to complex drop this requirement
        /// and use the the GeneratorGroupId mechanisme above.
        /// <example>Below are 3 examples showing how groups are named:
        /// <para>
        /// String groupDefault  = "";                                 // Default group
        ///  
        /// String groupStatic   = Guid.NewGuid().ToString());         // Static groupName without GUID tag
        /// String groupDirect   = ".\\Server\\Sub";                   // A sub group to the group named "Server"
        /// 
        /// String groupStaticId = ".\\" + Guid.NewGuid().ToString();  // Static Id given as group name
        /// String groupDirectId = ".\\Server\\" + Guid.NewGuid().ToString(); // A sub group with a unique ID
        /// </para>
        /// </example>
        /// </summary>
        public string GeneratorGroupName
        {
            get
            {
                return _eventDefinition.GeneratorGroupName;
            }
            set
            {
                _eventDefinition.GeneratorGroupName = value;
            }
        }

        /// <summary>
        /// Gets or sets the id of the state group that the event's State belongs to, if any.
        /// </summary>
        public Guid? StateGroupId
        {
            get
            {
                return _eventDefinition.StateGroupId;
            }
            set
            {
                _eventDefinition.StateGroupId = value;
            }
        }

        /// <summary>
        /// Gets or sets the state that the event sets, if any.
        /// </summary>
        public string State
        {
            get
            {
                return _eventDefinition.State;
            }
            set
            {
                _eventDefinition.State = value;
            }
        }

        /// <summary>
        /// Gets the sources the event applies to.
        /// </summary>
        public Collection<EventSource> Sources { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="DRARIVELEventDefinition"/> class from the specified event definition xml.
        /// </summary>
        /// <param name="definition">
        ///   The event definition xml eg. PRIBEZO\Source\EventDefinitions\DRARIVELEvents\DefaultEvents.xml
        /// </param>       
        public DRARIVELEventDefinition(string definition) : this(ParseDefinitionXml(definition))
        {
        }    
        
        /// <summary>
        /// Initializes a new instance of the <see cref="DRARIVELEventDefinition"/> class from the specified event definition.
        /// </summary>
        /// <param name="definition">The event definition.</param>
        public DRARIVELEventDefinition(EventDefinition definition)
        {
            if (definition == null)
            {
                throw new ArgumentNullException("definition");
            }

            _eventDefinition = definition;

            // Same rule as for device events: the generator type must parse exactly and be DRARIVEL.
            GeneratorType generatorTypeResult;
            if (!Enum.TryParse(_eventDefinition.GeneratorType, out generatorTypeResult) || 
                generatorTypeResult != GeneratorType.DRARIVEL)
            {
                throw new ArgumentException("Invalid event definition. GeneratorType must be DRARIVEL.", "definition");
            }

            // Checked in order: sources present, GUID types, DRARIVEL-only filters, GUID filter values.
            // The first failure decides the message.
            if (_eventDefinition.Sources.Length == 0)
            {
                throw new ArgumentException("Invalid event definition. No sources have been specified.", "definition");
            }
            if (_eventDefinition.Sources.Any(s => !s.Type.IsGuid()))
            {
                throw new ArgumentException("Invalid event definition. Source type must be a GUID.", "definition");
            }
            // A source with no filters passes both filter checks.
            if (_eventDefinition.Sources.Any(s => s.Filters.Any(f => f.FilterType != EventSource.FilterTypes.DRARIVEL)))
            {
                throw new ArgumentException("Invalid event definition. If specified, source filter type must be DRARIVEL.", "definition");
            }
            // A null filter value would throw NullReferenceException instead of ArgumentException,
            // if IsGuid is an instance call that reads the value.
            if (_eventDefinition.Sources.Any(s => s.Filters.Any(f => !f.Value.IsGuid())))
            {
                throw new ArgumentException("Invalid event definition. Source filter value must be a GUID.", "definition");
            }

            SetSourceCollection(_eventDefinition.Sources);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DRARIVELEventDefinition"/> class.
        /// </summary>
        /// <param name="generatorId">The generator id.</param>
        /// <param name="generatorName">A readable name the generator device.</param>
        /// <param name="sources">
        ///     The sources the event applies to. This parameter cannot be a <value>null</value> and must contain atleast 1 type.
        /// </param>
        public DRARIVELEventDefinition(Guid generatorId, string generatorName, params EventSource[] sources) : this(generatorId, generatorName, string.Empty, string.Empty, sources)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DRARIVELEventDefinition"/> class.
        /// </summary>
        /// <param name="generatorId">The generator id.</param>
        /// <param name="generatorName">Name of the generator to be shown in management client events..</param>
        /// <param name="generatorGroupId">The generator group GUID.
        /// If empty string, then shows under the DRARIVEL
        /// If groupId parameter is a guid it overrides the group id to a specific group with that guid
        /// </param>
        /// <param name="generatorGroupName">Name of the generator group to be shown in management client.</param>
        /// <param name="sources">The sources the event applies to. This parameter cannot be a <value>null</value> and and must contain atleast 1 source.</param>
        public DRARIVELEventDefinition(Guid generatorId, string generatorName, string generatorGroupId, string generatorGroupName, params EventSource[] sources)
        {
            // Sources given through this constructor are not validated, unlike those parsed from
            // XML.
            _eventDefinition = new EventDefinition(Guid.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, GeneratorType.DRARIVEL.ToString(), string.Empty, generatorId.ToString(), generatorName, generatorGroupId, generatorGroupName, string.Empty, EventSource.FilterTypes.None, true, false, Guid.Empty);

            SetSourceCollection(sources);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DRARIVELEventDefinition"/> class with the state that the event sets.
        /// </summary>
        public DRARIVELEventDefinition(Guid generatorId, string generatorName, string generatorGroupId, string generatorGroupName, Guid? stateGroupId, string state, params EventSource[] sources)
            : this(generatorId, generatorName, generatorGroupId, generatorGroupName, sources)
        {
            StateGroupId = stateGroupId;
            State = state;
        }

        /// <summary>
        /// Saves as XML.
        /// </summary>
        /// <returns>The method returns an event definition xml serilization of the object.</returns>
        public string SaveAsXml()
        {
            return _eventDefinition.SaveAsXml();
        }

        private static EventDefinition ParseDefinitionXml(string definition)
        {
            try
            {
                return new EventDefinition(definition);
            }
            catch (XmlException xe)
            {
                throw new ArgumentException("Invalid event definition", "definition", xe);
            }
            catch (XPathException xe)
            {
                throw new ArgumentException("Invalid event definition", "definition", xe);
            }                       
        }        

        /// <summary>
        /// A null sources array throws ArgumentNullException. The EventSource objects are shared,
        /// so changes to their filters show up in the definition without an event.
        /// </summary>
        private void SetSourceCollection(EventSource[] sources)
        {
            ObservableCollection<EventSource> list = new ObservableCollection<EventSource>(sources);
            this.Sources = list;

            // Only adding, removing or replacing items resyncs the definition. Editing an existing
            // source in place needs no resync because the same objects are shared.
            list.CollectionChanged += (s, e) => _eventDefinition.Sources = this.Sources.ToArray();
            _eventDefinition.Sources = this.Sources.ToArray();
        }
    }
}
