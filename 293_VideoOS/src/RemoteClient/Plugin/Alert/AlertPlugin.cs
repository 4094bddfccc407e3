using VideoOS.RemoteClient.Plugin.Transact.Base;

namespace VideoOS.RemoteClient.Plugin.Alert
{
    /// <summary>
    /// The alert plug-in: the Transact plug-in base registered under its own name, where the alert
    /// view items find their plug-in configuration and the sources of the alert server.
    /// </summary>
    public class AlertPlugin : TransactPluginBase
    {
        public override string InstanceName
        {
            get { return typeof(AlertPlugin).Name; }
        }
    }
}
