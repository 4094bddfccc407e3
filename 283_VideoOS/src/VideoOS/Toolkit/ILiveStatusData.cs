namespace VideoOS.Toolkit
{
	/// <summary>
	/// A live record that carries the state of the camera instead of media.
	/// </summary>
	public interface ILiveStatusData : IData
	{
		public enum StatusValue
		{
			NotAvailable,
			True,
			False
		}

		StatusValue GetCameraConnectionLost();
	}
}
