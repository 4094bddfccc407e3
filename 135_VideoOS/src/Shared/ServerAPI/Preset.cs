/*
 * Wraps a PTZ preset's info, exposing its id, name, shortcut, lock flag and stored position as
 * read-through properties over the same info object.
 */
using System;

using VideoOS.Shared.ServerAPI.Interface.ServerAPI;

namespace VideoOS.Shared.ServerAPI
{
    /// <summary>
    /// Preset properties
    /// </summary>
    public sealed class Preset : ConfigurationItem
    {
        /// <summary>
        /// Set once in the constructor; Position wraps its position info in a new Position object,
        /// with this preset's ServerConfig, on every read.
        /// </summary>
        private IPresetInfo _presetInfo;

        /// <summary>
        /// Identity
        /// </summary>
        public Guid Id => _presetInfo.Id;

        /// <summary>
        /// Name
        /// </summary>
        public string Name => _presetInfo.Name;

        /// <summary>
        /// Shorcut
        /// </summary>
        public string Shortcut => _presetInfo.Shortcut;

        /// <summary>
        /// Position
        /// </summary>
        public Position Position => new Position(ServerConfig, _presetInfo.Position);

        /// <summary>
        /// Locked
        /// </summary>
        public bool Locked => _presetInfo.Locked;

        internal Preset(IServerConfiguration serverConfiguration, IPresetInfo presetInfo) : base(serverConfiguration)
        {
            _presetInfo = presetInfo;
        }
    }
}
