namespace VideoOS.Common
{
    using System;

    /// <summary>
    /// This class is used when you need to supply VideoOS with a list of passwords in order to
    /// retrieve playback sessions from exported devices.
    /// </summary>
    public class OfflinePasswordSourceInfo
    {
        private Guid _sourceId;
        private string _sourceName;
        /// <summary>
        /// Kept as the clear text password supplied, with no DataProtection applied.
        /// </summary>
        private string _sourcePassword;

        /// <summary>
        /// Creates an instance of the OfflinePasswordSourceInfo class
        /// </summary>
        /// <param name="sourceId">Unique id of the source object</param>
        /// <param name="sourceName">Name of the source object</param>
        /// <param name="sourcePassword">clear password of source</param>
        public OfflinePasswordSourceInfo(Guid sourceId, string sourceName, string sourcePassword)
        {
            // Values are stored as given; nulls are not rejected.
            _sourceId = sourceId;
            _sourceName = sourceName;
            _sourcePassword = sourcePassword;
        }

        /// <summary>
        /// Gets or sets a unique device identifier.
        /// </summary>
        public virtual Guid SourceId
        {
            // The properties are virtual, so derived classes may change how values are stored or
            // returned.
            get { return _sourceId; }
            set { _sourceId = value; }
        }

        /// <summary>
        /// Gets or sets the sourceName.
        /// </summary>
        public virtual string SourceName
        {
            get { return _sourceName; }
            set { _sourceName = value; }
        }

        /// <summary>
        /// Gets or sets the source password.
        /// </summary>
        public virtual string SourcePassword
        {
            get { return _sourcePassword; }
            set { _sourcePassword = value; }
        }
    }
}
