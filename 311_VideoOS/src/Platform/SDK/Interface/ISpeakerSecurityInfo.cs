namespace VideoOS.Platform.SDK.Interface
{
    /// <summary>
    /// This class contains all security parameters for a speaker device.
    /// The class is filled with information at the successful login to Master Server. 
    /// </summary>
    public interface ISpeakerSecurityInfo : IDeviceSecurityInfo
    {
        /// <summary>
        /// True when the user is allowed to send audio to this speaker; filled at login together
        /// with the other security flags.
        /// </summary>
        bool Speak { get; set; }
    }
}
