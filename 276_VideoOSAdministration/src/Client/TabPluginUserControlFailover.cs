using VideoOS.Management.VmoClient;

namespace VideoOS.Administration.Client
{
	/// <summary>
	/// Base of the tab pages of failover servers and failover groups.
	/// </summary>
	public class TabPluginUserControlFailover : TabPluginUserControl, ITabPluginUserControlFailover
	{
		public FailoverServer FailoverServer { get; set; }

		public FailoverServerGroup FailoverServerGroup { get; set; }

		public virtual bool AcceptControls(FailoverServer failoverRecorder, FailoverServerGroup failoverRecorderGroup)
		{
			FailoverServer = failoverRecorder;
			FailoverServerGroup = failoverRecorderGroup;
			return true;
		}
	}
}
