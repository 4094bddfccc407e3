using System.Collections.Generic;
using VideoOS.EventServer.Shared;

namespace VideoOS.Event.Server.Alarm
{
    /// <summary>
    /// Interface for the Property manager run always in parallel with the recording server event server.
    /// 
    /// Their configuration can be used our implement own interfaces to access the need component used to retrieve
    /// and updates and fetch the needed properties.
    /// </summary>
    public interface IPropertyManager
    {
        /// <summary>
        /// GetProperties optimized for quick access wrapping property collector components only exposing the properties.
        /// </summary>
        /// <param name="key">The key to retrieve</param>
        /// <returns>The properties associated with the key</returns>
        KeyValuePair<string, string>[] GetProperties(string key);

        /// <summary>
        /// Start the property manager.
        /// </summary>
        void Start();

        /// <summary>
        /// Close the manager. 
        /// </summary>
        void Close();
    }
}
