namespace VideoOS.Toolkit
{
	/// <summary>
	/// A record that holds several media records, in time order.
	/// </summary>
	public interface IMediaDataVector : IMediaData
	{
		IMediaData[] GetVector();
	}
}
