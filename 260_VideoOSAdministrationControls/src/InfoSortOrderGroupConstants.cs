namespace VideoOS.Administration.Controls
{
    /// <summary>
    /// Enumeration of the sort order groups of tree nodes
    /// </summary>
    internal enum InfoSortOrderGroupConstants
    {
        /// <summary>
        /// Constant indicating that this node represents a failover server
        /// </summary>
        FailoverServerGroup,
        /// <summary>
        /// Constant indicating that this node represents a group of devices
        /// </summary>
        DeviceGroup,
        /// <summary>
        /// Constant indicating that this node represents a group of distributed views
        /// </summary>
        ViewGroup,
        /// <summary>
        /// Constant indicating that this node represents something with a drive letter.
        /// </summary>
        Drive,
        /// <summary>
        /// Constant indicating that this node represents something with no associated value.
        /// </summary>
        Directory,
        /// <summary>
        /// Constant indicating that this node represents a grouping of DRARIVEL plugin objects.
        /// </summary>
        DRARIVELObjectGroup,
        /// <summary>
        /// Constant indicating that this node represents a failover server.
        /// </summary>
        FailoverServer,
        /// <summary>
        /// Constant indicating that this node represents a recording server.
        /// </summary>
        Recorder,
        /// <summary>
        /// Constant indicating that this node represents hardware.
        /// </summary>
        Hardware,
        /// <summary>
        /// Constant indicating that this node represents a device.
        /// </summary>
        Device,
        /// <summary>
        /// Constant indicating that this node represents a VideoWall.
        /// </summary>
        VideoWall,
        /// <summary>
        /// Constant indicating that this node represents a VideoWallMonitor.
        /// </summary>
        VideoWallMonitor,
        /// <summary>
        /// Constant indicating that this node represents a VideoWallPreset.
        /// </summary>
        VideoWallPreset,
        /// <summary>
        /// Constant indicating that this node represents a user defined event
        /// </summary>
        UserDefinedEvent,
        /// <summary>
        /// Constant indicating that this node represents recording storage
        /// </summary>
        RecordingStorage,
        /// <summary>
        /// Constant indicating that this node represents archive storage
        /// </summary>
        ArchiveStorage,
        /// <summary>
        /// Constant indicating that this node represents a ClientProfile.
        /// </summary>
        ClientProfile,
        /// <summary>
        /// Constant indicating that this node represents a UIProfile.
        /// </summary>
        UIProfile,
        /// <summary>
        /// Constant indicating that this node represents a group of view layouts
        /// </summary>
        ViewLayoutGroup,
        /// <summary>
        /// Constant indicating that this node represents a view layout
        /// </summary>
        ViewLayout,
        /// <summary>
        /// Constant indicating that this node represents an event hosting server.
        /// </summary>
        HostingServer,
        /// <summary>
        /// Constant indicating that this node represents an event hosted hardware.
        /// </summary>
        HostedHardware,
        /// <summary>
        /// Constant indicating that this node represents a group of registred servers
        /// </summary>
        RegisteredServers,
        /// <summary>
        /// Constant indicating that this node represents an item in the DRARIVEL Objects group.
        /// </summary>
        DRARIVELObject,
        /// <summary>
        /// Constant indicating that this node represents a management server.
        /// </summary>
        ManagementServer
    }
}
