namespace VideoOS.GatewayService.Utilities
{
    /// <summary>
    /// Interface of DnsHelper
    /// </summary>
    public interface IDnsHelper
    {
        /// <summary>
        /// Returns full DNS hostname for a machine
        /// </summary>
        /// <param name="machineName">Name of machine to check.</param>
        /// <returns>Full DNS hostname.</returns>
        string GetDnsHostName(string machineName);
    }
}
