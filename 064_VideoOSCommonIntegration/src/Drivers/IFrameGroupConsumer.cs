using VideoOS.Common.Integration.Media;

namespace VideoOS.Common.Integration.Drivers
{
    /// <summary>
    /// IFrameGroupConsumer
    /// </summary>
    public interface IFrameGroupConsumer
    {
        /// <summary>
        /// Start
        /// </summary>
        void Start();
        
        /// <summary>
        /// Stop
        /// </summary>
        void Stop();
        
        /// <summary>
        /// Push frame group
        /// </summary>
        /// <param name="deviceId">Device ID</param>
        /// <param name="frameGroup">Frame group</param>
        void PutFrameGroup(System.Guid deviceId, IFrameGroup frameGroup);
    }
}
