namespace VideoOS.Mobile.Portable.Interfaces
{
	/// <summary>
	/// Something that runs between Start and Stop; owners stop it before they dispose it.
	/// </summary>
	public interface IControl
	{
		void Start();
		void Stop();
	}
}
