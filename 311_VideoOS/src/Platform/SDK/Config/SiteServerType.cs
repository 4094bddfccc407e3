namespace VideoOS.Platform.SDK.Config
{
    /// <summary>
    /// Site Server Type
    /// </summary>
    public enum SiteServerType
    {
        /// <summary>
        /// No type - this is a primary server
        /// </summary>
        None = 0,
        /// <summary>
        /// This is a site server that never will become a slave.
        /// </summary>
        Master = 1,
        /// <summary>
        /// This is a site server that currently (depending on failover state)
        /// is a slave, but which can take over the master job if other masters fails.
        /// </summary>
        MasterSlave = 2,
        /// <summary>
        /// This indicates that this site server currently is acting as a slave
        /// at least for one other Site server...
        /// </summary>
        Slave = 3
    }
}
