namespace VideoOS.RemoteClient.Application.UI.Timeline
{
    /// <summary>
    /// Whether a timeline feature (motion, audio, bookmarks...) is shown: always, never, or as the user option says.
    /// </summary>
    public enum FeatureMode
    {
        Enabled,
        Disabled,
        FollowOption,
        Available
    }
}
