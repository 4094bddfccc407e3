namespace VideoOS.RemoteClient.Plugin.KeyboardSupport
{
    /// <summary>
    /// Where a keyboard shortcut applies: in every mode, or only in live, playback or setup. Stored
    /// by name in the shortcut settings.
    /// </summary>
    public enum KeyboardShortcutGroup
    {
        Global,
        Live,
        Playback,
        Setup
    }
}
