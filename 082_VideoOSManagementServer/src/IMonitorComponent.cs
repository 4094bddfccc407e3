using VideoOS.Management.Server;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Component for monitor address search
    /// </summary>
    public interface IMonitorComponent : System.IDisposable
    {
        /// <summary>
        /// Create a monitor and adds the monitor to the HWR with the sessionId
        /// </summary>
        /// <param name="videoWallId">The id of the videoWall</param>
        /// <param name="monitor">The definition of the monitor</param>
        /// <param name="sessionId">The sessionId</param>
        void CreateMonitor(string videoWallId, Monitor monitor, System.Guid sessionId);

        /// <summary>
        /// Delete a monitor from the DRARIVEL configuration
        /// </summary>
        /// <param name="monitorId">the unique identifier for the monitor for deletion</param>
        /// <param name="sessionId">the session identifier used to make the change</param>
        void DeleteMonitor(string monitorId, string sessionId);

        /// <summary>
        /// Queries the monitor id from a preset
        /// </summary>
        /// <param name="monitorPresetId">The id of the preset to use</param>
        /// <returns>The id of the monitor</returns>
        string QueryMonitorIdFromPreset(string monitorPresetId);

        /// <summary>
        /// Queries the video id of a given monitor
        /// </summary>
        /// <param name="monitorId">The id of the monitor to use</param>
        /// <returns>The id of the videowall that the monitor is assigned to</returns>
        string QueryVideoWallId(string monitorId);

        /// <summary>
        /// Query the monitor deinition based upon a unique identifer
        /// </summary>
        /// <param name="monitorId">A unique identifer for the monitor</param>
        /// <returns>A monitor object</returns>
        Monitor QueryMonitor(string monitorId);

        /// <summary>
        /// Query the list of unique monitor IDs for a given video wall.  If a unique identifier of zero is given then a list of all monitors on the system will be returned.
        /// </summary>
        /// <param name="videoWallId">A unique identifier for the video wall (optional)</param>
        /// <returns>An string array of monitors IDs that constitue the available monitors</returns>
        string[] QueryMonitorIds(string videoWallId);

        /// <summary>
        /// Update an monitor definition
        /// </summary>
        /// <param name="monitor">Structure describing the monitor</param>
        /// <param name="sessionId">A uniuque session identifier.  This is used to tie arbitrary camera changes to the same commit.  The SessionId can be null, but it must be explicitly null</param>
        void UpdateMonitor(Monitor monitor, System.Guid sessionId);

        /// <summary>
        /// Query the details for a specific monitor preset
        /// </summary>
        /// <param name="presetId">the unique identifier for the monitor preset</param>
        /// <returns>a monitor preset structure containing the configuration</returns>
        MonitorPreset QueryMonitorPreset(string presetId);

        /// <summary>
        /// Query the monitor presets from a unique monitor id
        /// </summary>
        /// <param name="monitorId">the unique identifier for the monitor</param>
        /// <returns>a string array containing unique monitor preset id's</returns>
        string[] QueryMonitorPresetIdsByMonitorId(string monitorId);

        /// <summary>
        /// Query all the monitors that are using a specific video wall preset
        /// </summary>
        /// <param name="videoWallPresetId">the unique identifier for the monitor</param>
        /// <returns>a string array containing unique monitor preset id's</returns>
        string[] QueryMonitorPresetIdsByVideoWallPresetId(string videoWallPresetId);

        /// <summary>
        /// Query the monitor preset definitions based upon the unique identifiers
        /// </summary>
        /// <param name="monitorPresetIds">An array of monitor preset identifiers</param>
        /// <returns>An array of monitor preset structures</returns>
        MonitorPreset[] QueryMonitorPresetsByIds(string[] monitorPresetIds);

        /// <summary>
        /// Query the monitor preset definitions based upon the unique monitor identifiers
        /// </summary>
        /// <param name="monitorIds">An array of monitor identifiers</param>
        /// <returns>An array of monitor preset structures</returns>
        System.Collections.Generic.IEnumerable<MonitorPreset> QueryMonitorPresetsByMonitorIds(System.Guid[] monitorIds);

        /// <summary>
        /// Query the list of unique monitor IDs for a given video wall.  If a unique identifier of zero is given then a list of all monitors on the system will be returned.
        /// </summary>
        /// <param name="videoWallId">A unique identifier for the video wall (optional)</param>
        /// <returns>An string array of monitors that constitue the available monitors</returns>
        Monitor[] QueryMonitors(string videoWallId);

        /// <summary>
        /// Query the monitor definitions based upon the unique identifiers
        /// </summary>
        /// <param name="monitorIds">An array of monitor identifiers</param>
        /// <returns>An array of monitor structures</returns>
        Monitor[] QueryMonitorsByIds(string[] monitorIds);

        /// <summary>
        /// Query the monitor definitions based upon the unique video wall identifiers
        /// </summary>
        /// <param name="videoWallIds">An array of video wall identifiers</param>
        /// <returns>An array of monitor structures</returns>
        System.Collections.Generic.IEnumerable<Monitor> QueryMonitorsByVideoWallIds(System.Guid[] videoWallIds);

        /// <summary>
        /// Updates a monitor preset definition
        /// </summary>
        /// <param name="presetId">The id of the preseet to update</param>
        /// <param name="definitionXml">The new definition of the preset</param>
        /// <param name="sessionId">An uniuque session identifier.  This is used to tie arbitrary camera changes to the same commit.  The SessionId can be null, but it must be explicitly null</param>
        /// <param name="customProperties">Custom specific properties for metadata</param>
        void UpdateMonitorPreset(string presetId, string definitionXml, System.Guid sessionId, CustomProperty[] customProperties);
         
        /// <summary>
        /// Update the internal state of the monitor
        /// </summary>
        /// <param name="monitorId">the unique identifier for the monitor for deletion</param>
        /// <param name="xmlState">the state of the monitor represented as an XML definition</param>
        void UpdateMonitorState(string monitorId, string xmlState);
    }
}
