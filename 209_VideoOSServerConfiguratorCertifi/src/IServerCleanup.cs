using System.Xml.Serialization;

namespace VideoOS.ServerConfigurator.CertificateRegistration
{
    /// <summary>
    /// Interface defining the Initialize and the Serverclean operations and will be a member of each other interface as well.
    ///
    /// The Initialize and Serverclean is idempotent, having more than one instance of each means no problem.
    /// </summary>
    public interface IServerCleanup
    {
        /// <summary>
        /// Implement if there is anything needed to be done before applying for all top level operations. Will be called by
        /// all interface implementations.
        /// </summary>
        /// <param name="logger">the logger for writing log.txt</param>
        /// <returns>
        /// Returns a status with Status.Success set if success. 
        /// Returns a status with Status.Error set if errors. 
        /// </returns>
        Status Initialize(ILogger logger);

        /// <summary>
        /// Use this method to clean up any changes made by this tool, e.g., stopping and starting
        /// the Mobile Server service.
        /// </summary>
        /// <returns>
        /// Returns a status with Status.Success set if success. 
        /// Returns a status with Status.Error set if errors. 
        /// </returns>
        Status CleanUp();
    }
}
