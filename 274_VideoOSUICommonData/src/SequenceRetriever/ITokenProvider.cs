namespace VideoOS.UI.Common.Data.SequenceRetriever
{
    /// <summary>
    /// Token Provider.
    /// </summary>
    public interface ITokenProvider
	{
		/// <summary>
		/// A valid token for login.
		/// </summary>
		/// <param name="managementServiceId"></param>
		/// <returns></returns>
		string GetLoginToken(System.Guid managementServiceId);
	}
}
