namespace VideoOS.Platform.SDK.Interface
{
    /// <summary>
    /// Describes information specific for a speaker device
    /// </summary>
    public interface ISpeakerInfo : IMediaDeviceInfo
    {
        /// <summary>
        /// see <see cref="ISpeakerSecurityInfo"/>
        /// </summary>
        ISpeakerSecurityInfo SpeakerSecurity { get; set; }
    }
}
