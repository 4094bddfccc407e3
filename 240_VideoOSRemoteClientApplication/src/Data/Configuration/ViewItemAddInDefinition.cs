using System;

namespace VideoOS.RemoteClient.Application.Data.Configuration
{
    /// <summary>
    /// Class keeping the serialized configurations for ViewItem AddIn
    /// </summary>
    public class ViewItemAddInDefinition
    {
        /// <summary>
        /// AddIn Id
        /// </summary>
        public Guid AddInId { get; set; }

        /// <summary>
        /// Starts empty rather than null, so the first assignment of null counts as a change and
        /// raises the event.
        /// </summary>
        private string _configuration = string.Empty;
        /// <summary>
        /// Serialized ViewItem AddIn configuration string
        /// </summary>
        public string Configuration
        {
            get
            {
                return _configuration;
            }
            set
            {
                // Strings are compared by value, so assigning equal text raises no event.
                if (_configuration != value)
                {
                    _configuration = value;
                    // The handler field starts with an empty delegate, so it is never null here
                    // unless all subscribers are removed, and no null check is needed.
                    ConfigurationChanged(this, new EventArgs());
                }
            }
        }

        /// <summary>
        /// Event raised when Configuration is changed
        /// </summary>
        public event EventHandler ConfigurationChanged = delegate { };
    }
}
