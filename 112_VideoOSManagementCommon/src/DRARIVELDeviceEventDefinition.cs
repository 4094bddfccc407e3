using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml;
using System.Xml.XPath;

namespace VideoOS.Management.Common
{
    /// <summary>
    /// Wraps EventDefinition class to provide a simplified type safe model for the DRARIVEL device events.    
    /// </summary>
    /// <remarks>
    ///     Restrictions:
    /// <list type="bullet">
    ///     <item>1 or more source declarations</item>
    ///     <item>Source declaration type must be BuiltInDeviceTypes.</item>
    ///     <item>Source cannot have more than one filter.</item>
    ///     <item>If specified, each source filter must be DRARIVEL and have a value of the parent device GUID (in nameless form).</item>
    ///     <item>If specified, each DRARIVEL source filter GUID must map to the same device implementation as its parent device.</item>
    ///     <item>GeneratorType must be GeneratorTypes.DRARIVELDevice.</item>
    /// </list>
    /// </remarks>
    public class DRARIVELDeviceEventDefinition
    {
        /// <summary>
        /// The wrapped definition. All properties read and write through to it, so SaveAsXml
        /// reflects every change.
        /// </summary>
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
        /// Gets or sets the ID of the generator device implementation that the event applies to.
        /// </summary>
        public Guid GeneratorId 
        {
            get
            {
                // A non-GUID generator id is reported as Guid.Empty and does not throw.
                if(!_eventDefinition.GeneratorID.IsGuid())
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
        /// Gets or sets the logical name of the  generator device.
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
        /// Gets or sets the  generator GUID group id. If empty, then event is shown under hardware driver.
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
        /// Gets or sets the generator group name to be shown in management client. .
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
        /// Gets the built in device types that the event applies to.
        /// </summary>
        public Collection<DeviceType> SourceTypes { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="DRARIVELDeviceEventDefinition"/> class from the specified event definition xml.
        /// </summary>
        /// <param name="definition">
        ///   Event definition xml eg. PRIBEZO\Source\EventDefinitions\DRARIVELDeviceEvents\DefaultEvents.xml
        /// </param>       
        public DRARIVELDeviceEventDefinition(string definition):this(ParseDefinitionXml(definition))
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DRARIVELDeviceEventDefinition"/> class from the specified event definition.
        /// </summary>
        /// <param name="definition">The event definition.</param>
        public DRARIVELDeviceEventDefinition(EventDefinition definition)
        {
            if (definition == null)
            {
                throw new ArgumentNullException("definition");
            }

            _eventDefinition = definition;

            // Enum.TryParse is case-sensitive here, so the generator type must match the enum
            // member name exactly.
            GeneratorType generatorTypeResult;
            if (!Enum.TryParse(_eventDefinition.GeneratorType, out generatorTypeResult) ||
                generatorTypeResult != GeneratorType.DRARIVELDevice)
            {
                throw new ArgumentException("Invalid event definition. GeneratorType must be DRARIVELDevice.", "definition");
            }

            // Each source type is mapped to a DeviceType. A type that cannot be mapped is expected
            // to come back as DeviceType.Unknown, which is rejected below.
            DeviceType[] sourceTypes = _eventDefinition.Sources.Select(s => s.Type.FromBuiltInDeviceType()).ToArray();

            if (sourceTypes.Length == 0)
            {
                throw new ArgumentException("Invalid event definition. No sources have been specified.", "definition");
            }

            // Filters on the parsed sources are not checked, and they are dropped when
            // SetSourceCollection rebuilds the sources without filters.
            if (sourceTypes.Contains(DeviceType.Unknown)){
                throw new ArgumentException("Invalid event definition. Unknown device type", "definition");
            }

            SetSourceCollection(sourceTypes);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DRARIVELDeviceEventDefinition"/> class.
        /// </summary>
        /// <param name="generatorId">The generator id.</param>
        /// <param name="generatorName">A readable name the generator device.</param>
        /// <param name="sourceTypes">
        ///     The types of device the event applies to. This parameter cannot be a <value>null</value> and must contain atleast 1 type.
        /// </param>
        public DRARIVELDeviceEventDefinition(Guid generatorId, string generatorName, params DeviceType[] sourceTypes) 
            : this(generatorId, generatorName, string.Empty, string.Empty, sourceTypes)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DRARIVELDeviceEventDefinition"/> class.
        /// </summary>
        /// <param name="generatorId">The generator id.</param>
        /// <param name="generatorName">Name of the generator to be shown in management client events.</param>
        /// <param name="generatorGroupId">The generator group GUID.
        /// If empty string, then shows under the hardware driver
        /// If groupId parameter is a guid it overrides the group id to a specific group with that guid
        /// </param>
        /// <param name="generatorGroupName">Name of the generator group to be shown in management client.</param>
        /// <param name="sourceTypes">The source types.</param>
        public DRARIVELDeviceEventDefinition(Guid generatorId, string generatorName, string generatorGroupId, string generatorGroupName, params DeviceType[] sourceTypes)
        {
            // Uses an empty ID, empty names and a placeholder source. OccursGlobally is true and
            // BuiltIn false. The placeholder source is replaced on the next line.
            _eventDefinition = new EventDefinition(Guid.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, GeneratorType.DRARIVELDevice.ToString(), string.Empty, generatorId.ToString(), generatorName, generatorGroupId, generatorGroupName, string.Empty, EventSource.FilterTypes.None, true, false, Guid.Empty);

            SetSourceCollection(sourceTypes);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DRARIVELDeviceEventDefinition"/> class with the state that the event sets.
        /// </summary>
        public DRARIVELDeviceEventDefinition(Guid generatorId, string generatorName, string generatorGroupId, string generatorGroupName, Guid? stateGroupId, string state, params DeviceType[] sourceTypes)
            : this(generatorId, generatorName, generatorGroupId, generatorGroupName, sourceTypes)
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

        /// <summary>
        /// Turns XML parse failures into ArgumentException for the caller. Other failures, such as
        /// NullReferenceException or FormatException, pass through unchanged.
        /// </summary>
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
        /// A null sourceTypes makes the ObservableCollection constructor throw
        /// ArgumentNullException. An empty array is accepted here, unlike in the parsing
        /// constructor.
        /// </summary>
        private void SetSourceCollection(DeviceType[] sourceTypes)
        {
            ObservableCollection<DeviceType> list = new ObservableCollection<DeviceType>(sourceTypes);
            this.SourceTypes = list;

            // Every add, remove or replace on SourceTypes rebuilds the definition's sources
            // without filters, which keeps the two in step.
            list.CollectionChanged += (s, e) => _eventDefinition.Sources = SourceTypes.Select(t => new EventSource(t.ToBuiltInDeviceType(), EventSource.FilterTypes.None)).ToArray();
            // Initial sync, because the handler only runs on later changes.
            _eventDefinition.Sources = SourceTypes.Select(t => new EventSource(t.ToBuiltInDeviceType(), EventSource.FilterTypes.None)).ToArray();
        }
    }
}
