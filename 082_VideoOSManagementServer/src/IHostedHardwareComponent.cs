using System;
namespace VideoOS.Management.Server
{
    /// <summary>
    /// Interface to component handling hosted hardware.
    /// </summary>
    public interface IHostedHardwareComponent : System.IDisposable
    {
        /// <summary>
        /// Create hosted hardware.
        /// </summary>
        /// <param name="hostedHardwareToCreate"></param>
        /// <param name="sessionId">Session Id token.</param>
        /// <param name="hostedHardwareType">The type of hardware created. This should be: VideoOS_IEvent_Hostable, VideoOS_IServer, VideoOS_IMetadata_Hostable OR VideoOS_IInput_Hostable.</param>
        /// <returns>The id of the hosted hardware.</returns>
        int CreateHostedHardware(HostedHardware hostedHardwareToCreate, System.Guid sessionId, string hostedHardwareType);


        /// <summary>
        /// Query id collection of hosted hardware from parent id
        /// </summary>
        /// <param name="hostingServerId">The id of the hosting server</param>
        /// <returns>Id collection of hosted hardware.</returns>
        string[] QueryHostedHardwareIds(int hostingServerId);

        /// <summary>
        /// Query HostedHardware from id.
        /// </summary>
        /// <param name="hostedHardwareId">id of the hosted hardware</param>
        /// <returns>HostedHardware object.</returns>
        HostedHardware QueryHostedHardware(int hostedHardwareId);

        /// <summary>
        /// Query HostedHardware from id.
        /// </summary>
        /// <param name="hostedHardwareIds">ids of the hosted hardware</param>
        /// <returns>HostedHardware objects.</returns>
        HostedHardware[] QueryHostedHardwaresByIds(int[] hostedHardwareIds);

        /// <summary>
        /// Update hosted hardware.
        /// </summary>
        /// <param name="hostedHardware">HostedHardware object.</param>
        /// <param name="sessionId">Session Id token.</param>
        void UpdateHostedHardware(HostedHardware hostedHardware, System.Guid sessionId);

        /// <summary>
        /// Delete hosted hardware.
        /// </summary>
        /// <param name="hostedHardwareId">Id of the hosted hardware</param>
        /// <param name="sessionId">Session Id token.</param>
        void DeleteHostedHardware(int hostedHardwareId, System.Guid sessionId);
    }
}
