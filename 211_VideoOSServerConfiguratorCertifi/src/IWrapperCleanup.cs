using System.Diagnostics.CodeAnalysis;
using VideoOS.ServerConfigurator.CertificateRegistration;
using ILogger = VideoOS.ServerConfigurator.CertificateRegistration.ILogger;


namespace VideoOS.ServerConfigurator.CertificateConfigurator
{
    /// <summary>
    /// Inherited by the original Cleanup and wrapper. Can also be used to make a wrapper from a cleanup. Can be use for other purposes as well.
    /// </summary>
    public interface IWrapperCleanup
    {
        /// <summary>
        /// Gets and sets the Cleanup name. This is a substitute for a interface name. Changing this may lead to unexpected net calls.
        /// </summary>
        string InterfaceName { get; set; }
        /// <summary>
        /// Gets and sets the interface initialize method name. Changing this may lead to unexpected net calls. 
        /// </summary>
        string InitializeName { get; set; }
        /// <summary>
        /// Gets and sets the cleanup inteface interface name. Changing this may lead to unexpected net calls.
        /// </summary>
        string CleanupName { get; set; }
        /// <summary>
        /// Gets and sets the name of the internal status code class.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "CodeName", Justification = "It is the name of StatusCode, not the Codename of status")]
        string StatusCodeName { get; set; }

        /// <summary>
        /// This run delivered Initialize from IServerCleanup
        /// </summary>
        /// <param name="logger">Takes in a logger.</param>
        /// <returns>Returns the status.</returns>
        string Initialize(IWrapperLogger logger);
        /// <summary>
        /// This run delivered CleanUp from IServerCleanup
        /// </summary>
        /// <returns>Returns a string of the status, this is not thread safe, we do not care what the answer is, but it has to be quick about it.</returns>
        string CleanUp();
    }
}
