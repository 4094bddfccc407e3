using System;

namespace VideoOS.Event.Server.Config.Data
{
    /// <summary>
    /// Class that holds a data xml configuration data file. This object is submitted by the install program
    /// when it is uploading the specified xml configuration data files.
    /// </summary>
    public class ConfigurationData
    {
        /// <summary>
        /// Both fields are set only in the constructor and exposed read-only, so an instance never
        /// changes after creation.
        /// </summary>
        private Guid _id;
        private string _data;

        /// <summary>
        /// Initializes an instance of an xml configuration data object. It can be used by other parts of the
        /// Event Server to store xml configuration data in the database.
        /// </summary>
        /// <param name="id">The Id of the configuration data element.</param>
        /// <param name="data">The actual configuration data that will be uploaded.</param>
        public ConfigurationData(Guid id, string data)
        {
            // No validation: an empty Guid or a null data string is stored as given.
            _id = id;
            _data = data;
        }

        /// <summary>
		/// Gets the Id of the configuration data element.
        /// </summary>
        public Guid Id
        {
            get
            {
                return _id;
            }
        }

        /// <summary>
		/// Gets the data of the current configuration.
        /// </summary>
        public string Data
        {
            get
            {
                return _data;
            }
        }
    }
}
