/*
 * Base for configuration items that keeps an id and name fixed at construction and gives a default
 * status that subclasses can override.
 */
using VideoOS.Platform.AccessControl.Plugin;

namespace VideoOS.PriteTia.Plugin
{
    internal abstract class ConfigurationItem
    {
        internal string Id { get; private set; }
        internal string Name { get; private set; }
        
        /// <summary>
        /// Each read builds a new state from Id with an empty array, an empty string and empty
        /// properties.
        /// </summary>
        internal virtual ACState Status { get { return new ACState(Id, new string[] { }, "", Properties.Empty); } }
        
        internal ConfigurationItem(string id, string name)
        {
            Id = id;
            Name = name;
        }
    }
}
