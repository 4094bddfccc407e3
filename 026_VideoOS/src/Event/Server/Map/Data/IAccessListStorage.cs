using System.Collections.Generic;
using System.Linq;
using System.Xml;
using VideoOS.Event.Server.WebService.Map;
using VideoOS.Event.Server.UserValidation.Data;

namespace VideoOS.Event.Server.Map.Data 
{
    /// <summary>
    /// Interface used the security lists that isused to get fast access to which users have rights to a 
    /// certain visualOwner/id. 
    /// 
    /// The lists are being syncronized when the configuration list is changing or added 
    /// </summary>
    public interface IAccessListStorage
    {
        /// <summary>
        /// Add a new item to the list
        /// </summary>
        /// <param name="name">The user id</param>
        /// <param name="value">The boolean value.</param>
        void Add(string name, bool value);
        /// <summary>
        /// Remove a item from the list
        /// </summary>
        /// <param name="name">The user id</param>
        /// <returns>false if item was not in list else true</returns>
        bool Remove(string name);
        /// <summary>
        /// Get the amount of items in the list
        /// </summary>
        int Count {get;}
        /// <summary>
        /// Quick check to see if the items are empty
        /// </summary>
        bool Any {get;}
        /// <summary>
        /// Clear the list of all elements.
        /// </summary>
        void Clear();
        /// <summary>
        /// Indexed access of a list element when known.
        /// </summary>
        /// <param name="name">User id</param>
        /// <returns>The boolean value associated with the user id</returns>
        bool this[string name] {get; set;}
        /// <summary>
        /// Try Get to the value in the dictionary.
        /// </summary>
        /// <param name="name">The user id></param>
        /// <param name="value">The boolean value</param>
        /// <returns>true if the item was in the dictionary.</returns>
        bool TryGetValue(string name, out bool value);
        /// <summary>
        /// Check to see if the item item exsists in the dictionary
        /// </summary>
        /// <param name="name">The user id</param>
        /// <returns>true if the item is in the dictionary</returns>
        bool ContainsKey(string name);
        /// <summary>
        /// get an enumerator to run true a dictionary.
        /// </summary>
        /// <returns>the enumerator</returns>
        Dictionary<string, bool>.Enumerator GetEnumerator();
        /// <summary>
        /// Load the XML and iterate through the data.
        /// </summary>
        /// <param name="node">The XML node</param>
        void LoadXML(XmlElement node);
        /// <summary>
        /// Get the XML elements and push them down the lines.
        /// </summary>
        /// <param name="rootName">The root name of hte XML element</param>
        /// <returns>The XML element name.</returns>
        string GetXML(string rootName);
    }
}
