/*
 * Abstract base that wraps one EventDefinition and exposes its display name, generator fields and
 * state as typed pass-through properties, so every get and set reads or writes the wrapped object
 * directly. Derived classes in the same assembly build it in one of two ways. One is from an
 * existing definition, which must already carry the matching generator type. The other is from
 * separate generator values that create a fresh definition. ParseDefinitionXml turns definition
 * XML into an EventDefinition, and SaveAsXml writes the wrapped one back out.
 */
using System;
using System.Xml;
using System.Xml.XPath;

namespace VideoOS.Management.Common
{
    public abstract class DRARIVELEventDefinitionBase
    {
        private readonly EventDefinition _eventDefinition;

        public string DisplayName
        {
            get { return _eventDefinition.DisplayName; }
            set { _eventDefinition.DisplayName = value; }
        }

        public Guid GeneratorId
        {
            get
            {
                // The stored ID is a string; when the IsGuid check rejects it, Guid.Empty is
                // returned instead of letting the Guid constructor throw. The setter stores the
                // standard hyphenated form.
                if (!_eventDefinition.GeneratorID.IsGuid())
                    return Guid.Empty;
                return new Guid(_eventDefinition.GeneratorID);
            }
            set { _eventDefinition.GeneratorID = value.ToString(); }
        }

        public string GeneratorName
        {
            get { return _eventDefinition.GeneratorName; }
            set { _eventDefinition.GeneratorName = value; }
        }

        public string GeneratorGroupId
        {
            get { return _eventDefinition.GeneratorGroupId; }
            set { _eventDefinition.GeneratorGroupId = value; }
        }

        public string GeneratorGroupName
        {
            get { return _eventDefinition.GeneratorGroupName; }
            set { _eventDefinition.GeneratorGroupName = value; }
        }

        public Guid? StateGroupId
        {
            get { return _eventDefinition.StateGroupId; }
            set { _eventDefinition.StateGroupId = value; }
        }

        public string State
        {
            get { return _eventDefinition.State; }
            set { _eventDefinition.State = value; }
        }

        protected EventSource[] EventSources
        {
            get { return _eventDefinition.Sources; }
            set { _eventDefinition.Sources = value; }
        }

        private protected DRARIVELEventDefinitionBase(GeneratorType generatorType, EventDefinition definition)
        {
            _eventDefinition = definition ?? throw new ArgumentNullException(nameof(definition));

            // Enum.TryParse is case-sensitive here, so the stored type must match the enum name
            // exactly (numeric strings also parse); a definition of any other generator type is
            // refused with ArgumentException.
            if (!Enum.TryParse<GeneratorType>(_eventDefinition.GeneratorType, out var actualGeneratorType) || actualGeneratorType != generatorType)
                throw new ArgumentException(FormattableString.Invariant($"Invalid event definition. GeneratorType must be {generatorType}."), nameof(definition));
        }

        private protected DRARIVELEventDefinitionBase(GeneratorType generatorType, Guid generatorId, string generatorName, string generatorGroupId, string generatorGroupName, Guid? stateGroupId, string state)
        {
            // The generator fields come from the arguments, and the type is stored as its enum
            // name, the form the other constructor's check accepts; the remaining positional
            // values are fixed defaults.
            _eventDefinition = new EventDefinition(
                Guid.Empty,
                string.Empty,
                string.Empty,
                string.Empty,
                string.Empty,
                string.Empty,
                generatorType.ToString(),
                string.Empty,
                generatorId.ToString(),
                generatorName,
                generatorGroupId,
                generatorGroupName,
                stateGroupId,
                state,
                string.Empty,
                EventSource.FilterTypes.None,
                true,
                false,
                Guid.Empty);
        }

        public string SaveAsXml()
        {
            return _eventDefinition.SaveAsXml();
        }

        /// <summary>
        /// Only XmlException and XPathException are rewrapped as ArgumentException, keeping the
        /// original as the inner exception; any other exception passes through unchanged.
        /// </summary>
        protected static EventDefinition ParseDefinitionXml(string definition)
        {
            try
            {
                return new EventDefinition(definition);
            }
            catch (XmlException ex)
            {
                throw new ArgumentException("Invalid event definition", nameof(definition), ex);
            }
            catch (XPathException ex)
            {
                throw new ArgumentException("Invalid event definition", nameof(definition), ex);
            }
        }
    }
}
