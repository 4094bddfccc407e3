namespace VideoOS.RemoteClient.GisMapData.Common.DeviceSelectors
{
    /// <summary>
    /// This is a separate enum from Common.InteractionState with the same name, so the namespace
    /// must be used to tell them apart.
    /// </summary>
    public enum InteractionState
    {
        AddCamera = 0,
        AddInput = 1,
        AddOutput = 2,
        AddMicrophone = 3,

        // The same selectors under the names that the Smart Map's device selector window (093) gives its tabs.
        CameraSelection = AddCamera,
        InputSelection = AddInput,
        OutputSelection = AddOutput,
        MicrophoneSelection = AddMicrophone
    }
}
