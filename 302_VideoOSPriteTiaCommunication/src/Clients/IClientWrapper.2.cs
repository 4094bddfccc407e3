namespace VideoOS.PriteTia.Communication.Clients
{
	/// <summary>
	/// IClientWrapper interface.
	/// </summary>
	public interface IClientWrapper
	{
		/// <summary>
		/// Closes a client wrapper.
		/// </summary>
		void Close();
	}
}
