using VideoOS.IM.Plugin.Service.Properties;

namespace VideoOS.IM.Plugin.WPFControls.ManagementClient.Topics
{
    /// <summary>
    /// Maps internal topic keys, such as those in Topics, to DRARIVEL help topic IDs. Callers must check
    /// for the result -1, which means no mapping was found.
    /// </summary>
    internal interface ITopicProvider
    {
        /// <summary>
        /// Resolves the <paramref name="internalTopicId"/> to a DRARIVEL help topic ID.
        /// </summary>
        /// <param name="internalTopicId">The internal topic ID.</param>
        /// <returns>The DRARIVEL help topic ID associated with the topic, or -1 if no
        /// mapping for the topic was found. Note, the mapping may still not
        /// produce a valid URL in online help, depending on whether the mapping
        /// has been correctly mapped.</returns>
        int GetTopicByInternalTopicId([NotNull] string internalTopicId);
    }
}
