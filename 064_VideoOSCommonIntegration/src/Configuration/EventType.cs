using System;
using System.Data;
using VideoOS.Management.Common;

namespace VideoOS.Common.Integration.Configuration
{
	/// <summary>
	/// An <see cref="EventType"/> is used to define a system event that can occur.
	/// </summary>
    public class EventType : ICollectionSort, IConfigurationItemRow, IConfigurationItem
    {
        #region Private variables

        private ConfigurationManager _configurationManager;
        private ConfigurationDataSet.EventTypesRow _datarow;

        #endregion

		/// <summary>
		/// Creates an EventType based on the passed in configuration manager
		/// </summary>
		/// <param name="configurationManager">Configuration Manager</param>
		/// <param name="row">EventType row</param>
        public EventType(ConfigurationManager configurationManager, ConfigurationDataSet.EventTypesRow row)
        {
            _configurationManager = configurationManager;
            _datarow = row;
        }

        /// <summary>
        /// The <see cref="DataRow"/>.
        /// </summary>
        public DataRow DataRow
        {
            get { return _datarow; }
        }

        /// <summary>
        /// The <see cref="System.Guid"/> ID of the event type.
        /// </summary>
        public Guid ID
        {
            // The row's string is parsed on every read. A value that is not a GUID throws
            // FormatException.
            get { return new Guid(_datarow.IDEventType); }
            set { _datarow.IDEventType = value.ToString(); }
        }

        /// <summary>
        /// The <see cref="EventDefinition"/> class describing the event type.
        /// </summary>
        public EventDefinition Definition
        {
            // The stored XML is parsed into a new object on every read. Edits to the result are
            // kept only after it is assigned back through the setter.
            get { return new EventDefinition(_datarow.Definition); }
			set
			{
				// Stores the full XML text produced by SaveAsXml.
				_datarow.Definition = value.SaveAsXml();
			}
		}

        /// <summary>
        /// The generator type.
        /// </summary>
		public string GeneratorType
		{
			get { return _datarow.GeneratorType; }
			set { _datarow.GeneratorType = value; }
		}

		/// <summary>
		/// The name of the event type.
		/// </summary>
		/// <summary>
		/// The id of what generates the events of this type, e.g. the reference id of a driver's event.
		/// </summary>
		public string GeneratorId
		{
			get { return _datarow.GeneratorID; }
			set { _datarow.GeneratorID = value; }
		}

		public string Name
		{
			get { return _datarow.Name; }
			set { _datarow.Name = value; }
		}

		/// <summary>
		/// True for the event types that the product defines, false for user-defined ones.
		/// </summary>
		public bool BuiltIn
		{
			get { return _datarow.BuiltIn; }
		}

		/// <summary>
		/// The generator subtype of the definition, e.g. "UserDefined" for a user-defined event.
		/// </summary>
		public string GeneratorSubtype
		{
			get { return Definition.GeneratorSubtype; }
		}

		/// <summary>
		/// Not used, always empty.
		/// </summary>
		public string Description
		{
			get { return ""; }
		}

		/// <summary>
		/// The sort key based on <see cref="EventDefinition.DisplayName"/>. Used by the events management.
		/// </summary>
		public string DisplaySortKey
		{
			// The whole definition XML is parsed each time this is read.
			get { return Definition.DisplayName; }
		}
	}
}
