namespace VideoOS.Administration.Client
{
	/// <summary>
	/// Base of the tab pages of video walls and their monitors; a page is activated with the preset
	/// chosen.
	/// </summary>
	public class TabPluginUserControlVideoWall : TabPluginUserControl, ITabPluginUserControlVideoWall
	{
		public VideoOS.Management.VmoClient.VideoWall VideoWall { get; protected set; }

		public VideoOS.Management.VmoClient.Monitor VideoMonitor { get; protected set; }

		public virtual void Init()
		{
		}

		public virtual bool AcceptControls(VideoOS.Management.VmoClient.VideoWall videoWall, VideoOS.Management.VmoClient.Monitor videoMonitor)
		{
			VideoWall = videoWall;
			VideoMonitor = videoMonitor;
			return true;
		}

		public virtual void Activate(string chosenPreset)
		{
			Activate();
		}
	}
}
