using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace VideoOS.ServerConfigurator.CertificateRegistration
{
    /// <summary>
    /// Interface handling the possible needed changes for the overall Mobile Server clean up.
    ///
    /// The initialize and cleanup is idempotent, having more than one instance of each means no problem.
    /// </summary>
    public interface IClientCleanup
    {
        /// <summary>
        /// Implement if there is anything needed to be done before verification. Will be called but never Verify at first.
        /// </summary>
        /// <param name="logger">the logger for writing log.txt</param>
        /// <returns>
        /// Returns a status with Status.Success set if success. 
        /// Returns a status with Status.Error set if errors. 
        /// </returns>
        Status Initialize(ILogger logger);

        /// <summary>
        /// Use this method to clean up any changes made by this tool, e.g., making changes in configuration registry keys etc.
        /// </summary>
        /// <returns>
        /// Returns a status with Status.Success set if success. 
        /// Returns a status with Status.Error set if errors. 
        /// </returns>
        Status CleanUp();
    }
}
