using VideoOS.Management.VmoClient;

namespace VideoOS.Administration.Client
{
	/// <summary>
	/// Base of the tab pages of management client profiles.
	/// </summary>
	public class TabPluginUserControlUIProfile : TabPluginUserControl, ITabPluginUserControlUIProfile
	{
		public ManagementClientProfile ManagementClientProfile { get; set; }

		public virtual bool AcceptControls(ManagementClientProfile managementClientProfile)
		{
			ManagementClientProfile = managementClientProfile;
			return true;
		}
	}
}
