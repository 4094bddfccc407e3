namespace VideoOS.Platform.SDK.Platform.Exceptions
{
    /// <summary>
    /// Exception thrown if request is rejected
    /// </summary>
    internal class ForbiddenDRARIVELException : DRARIVELException
	{
		/// <summary>
		/// The constructor is internal, so only SDK code can throw this exception.
		/// </summary>
		internal ForbiddenDRARIVELException(string message) : base(message)
		{
		}
	}
}
