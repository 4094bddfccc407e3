using System;

namespace VideoOS.Common
{
    /// <summary>
    /// This class contains data on one or more multiple value changes
    /// </summary>
    public class SettingsEventArgs : EventArgs
    {
        /// <summary>
        /// Never resized after construction; a single change is stored as a one-element array so
        /// handlers always iterate the same shape.
        /// </summary>
        private SettingsChangedEventData[] _events;

        /// <summary>
        /// Constructor for a single setting change value 
        /// </summary>
        /// <param name="section">Section name of changed value</param>
        /// <param name="name">Setting name of changed value</param>
        /// <param name="oldValue">Old value of changed setting</param>
        /// <param name="newValue">New value of changed setting</param>
        public SettingsEventArgs(string section, string name, string oldValue, string newValue)
        {
            // Wraps one change so single and batched notifications share the same array form.
            _events = new SettingsChangedEventData[1] { new SettingsChangedEventData(section, name, oldValue, newValue) };
        }

        /// <summary>
        /// Constructor for multiple multiple setting change values
        /// </summary>
        /// <param name="events">An array containg multiple setting change values</param>
        public SettingsEventArgs(SettingsChangedEventData[] events)
        {
            // The caller's array is kept as given, not copied, so later changes to it are visible
            // to handlers.
            _events = events;
        }

        /// <summary>
        /// A collection / array of one or more changed settings.
        /// </summary>
        public SettingsChangedEventData[] SettingsEvents
        {
            get { return _events; }
        }
    }
}
