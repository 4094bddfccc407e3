namespace VideoOS.EventServer.GisMap.Interface.Data
{
    using System;

    /// <summary>
    /// Properties have protected setters, so values come only from derived types. The uniqueness of
    /// Id is documented but nothing here enforces it.
    /// </summary>
    public abstract class LegacyMapItem : ILegacyMapItem
    {
        #region ILegacyMapItem members

        /// <summary>
        /// Id of the legacy map item. This ID should be unique within the context of the main map, but is not checked.
        /// </summary>
        public Guid Id { get; protected set; }

        /// <summary>
        /// Name of the legacy map item
        /// </summary>
        public string Name { get; protected set; }

        /// <summary>
        /// Host name of the VMS where this legacy map item resides. This need not be a unique name.
        /// </summary>
        public string HostName { get; protected set; }

        /// <summary>
        /// True if this legacy map item resides on the local VMS.
        /// </summary>
        public bool LocalServer { get; protected set; }

        #endregion
    }
}
