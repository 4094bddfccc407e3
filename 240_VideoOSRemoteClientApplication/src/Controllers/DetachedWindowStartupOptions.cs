namespace VideoOS.RemoteClient.Application.Controllers
{
	/// <summary>
	/// Class for detached window startup options.
	/// </summary>
	public abstract class DetachedWindowStartupOptions
	{
		/// <summary>
		/// Gets or sets a value indicating whether the detached window should be maximized on startup.
		/// </summary>
		public virtual bool Maximize { get; set; }
	}
}
