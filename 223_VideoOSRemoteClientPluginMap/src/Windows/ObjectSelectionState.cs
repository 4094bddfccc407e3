namespace VideoOS.RemoteClient.Plugin.Map.Windows
{
    /// <summary>
    /// Which kind of element the element selection window lists: the tool box picks one, All lists every kind.
    /// </summary>
    internal enum ObjectSelectionState
    {
        All,
        Camera,
        Event,
        Microphone,
        Output,
        Recorder,
        Speaker,
        PlugIn,
        InterconnectedHardware,
        AccessControl
    }
}
