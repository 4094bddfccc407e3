using System;

using VideoOS.Shared.ServerAPI.Interface.ServerAPI;

namespace VideoOS.Shared.ServerAPI
{
    /// <summary>
    /// Additional streams describes additional content from the camera in particularly like sound or metadata.
    /// </summary>
    public sealed class Stream : ConfigurationItem
    {
        /// <summary>
        /// Every property reads straight from this descriptor, so the wrapper keeps no copy of
        /// identity, name or the default flag.
        /// </summary>
        IStreamInfo _streamInfo;

        /// <summary>
        /// Identity
        /// </summary>
        public Guid StreamId => _streamInfo.StreamId;

        /// <summary>
        /// Name
        /// </summary>
        public string Name => _streamInfo.Name;

        /// <summary>
        /// Default
        /// </summary>
        public bool Default => _streamInfo.Default;

        /// <summary>
        /// The descriptor is kept as given; a null one surfaces only when a property is first read.
        /// </summary>
        internal Stream(IServerConfiguration serverConfiguration, IStreamInfo streamInfo) : base(serverConfiguration)
        {
            _streamInfo = streamInfo;
        }
    }
}
