namespace VideoOS.Toolkit
{
	/// <summary>
	/// A record that a source sends beside its media, such as a live status.
	/// </summary>
	public interface IOutOfBandData : IData
	{
	}
}
