namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// ISiteConnectionInfoBase interface.
    /// Base of ISiteConnectionInfoWindows and ISiteConnectionInfoTokenExchange
    /// </summary>
    public interface ISiteConnectionInfoBase
    {
        /// <summary>
        /// Contains all the needed site information to connect to a specific site.
        /// </summary>
        ISite Site { get; }
        /// <summary>
        /// If true, then unencrypted http is used between the Management Server and the validated site address.
        /// </summary>
        bool AllowUnsecure { get; }
    }
}
