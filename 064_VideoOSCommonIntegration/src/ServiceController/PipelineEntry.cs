/*
 * Serializable data holder that links one device id to arrays of plugin ids and consumer ids,
 * through plain pass-through properties with no validation.
 */
using System;

namespace VideoOS.Common.Integration.ServiceController
{
    /// <summary>
    /// Tells what's running on a given device.
    /// </summary>
    [Serializable]
    public class PipelineEntry
    {
        Guid _deviceId;
        /// <summary>
        /// The arrays are stored as given and may be null; a caller that keeps a reference shares
        /// the same array with this object.
        /// </summary>
        Guid[] _pluginIds;
        Guid[] _consumerIds;

        public Guid DeviceId
        {
            get
            {
                return _deviceId;
            }
            set
            {
                _deviceId = value;
            }
        } // DeviceId

        public Guid[] PluginIds
        {
            get
            {
                return _pluginIds;
            }
            set
            {
                _pluginIds = value;
            }
        } // PluginIds

        public Guid[] ConsumerIds
        {
            get
            {
                return _consumerIds;
            }
            set
            {
                _consumerIds = value;
            }
        } // ConsumerIds

    } // PipelineEntry
}
