using VideoOS.Management.VmoClient;

namespace VideoOS.Administration.Client
{
    /// <summary>
    /// Defines an extended UserControl to enable custom tab to manage a Failover.
    /// </summary>
    public interface ITabPluginUserControlFailover  : ITabPluginUserControl, IPersistable
    {
        /// <summary>
        /// Gets the Failover Server to manage.
        /// </summary>
        FailoverServer FailoverServer { get;}

        /// <summary>
        /// Gets the Failover Server Group to manage.
        /// </summary>
        FailoverServerGroup FailoverServerGroup { get;}
        
        /// <summary>
        /// Called by the client application to control if a plugin can switch to display controls to manage a new Failover.
        /// </summary>
        /// <param name="failoverRecorder">The Failover server to use next.</param>
        /// <param name="failoverRecorderGroup">The Failover server group to use next</param>
        /// <returns>True if control can be switched.</returns>
        bool AcceptControls(FailoverServer failoverRecorder, FailoverServerGroup failoverRecorderGroup);
    }
}
