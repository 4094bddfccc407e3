using VideoOS.Management.VmoClient;

namespace VideoOS.Administration.Client
{
	/// <summary>
	/// Base of the tab pages of smart client profiles.
	/// </summary>
	public class TabPluginUserControlClientProfile : TabPluginUserControl, ITabPluginUserControlClientProfile
	{
		public SmartClientProfile SmartClientProfile { get; set; }

		public virtual bool AcceptControls(SmartClientProfile clientProfile)
		{
			SmartClientProfile = clientProfile;
			return true;
		}
	}
}
