namespace VideoOS.Platform.SDK.Interface
{
    /// <summary>
    /// Each group may contain subgroups. Each subgroup may contain multiple speakers.
    /// </summary>
    public interface ISpeakerGroupInfo : IGroupInfo
    {
        /// <summary>
        /// Speaker subgroups.
        /// </summary>
        ISpeakerGroupInfo[] SpeakerGroups { get; set; }

        /// <summary>
        /// Guids for speakers.
        /// </summary>
        System.Guid[] Speakers { get; set; }
    }
}
