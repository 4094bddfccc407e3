namespace VideoOS.Common.Integration.Communication
{
    using System;
    /// <summary>
    /// Transport form of VideoWallOperation, with the same values.
    /// </summary>
    [Serializable]
    public enum VideoWallOperationDto
    {
        SetPreset,
        SetMonitorCameras,
        SetMonitorView,
        SetMonitorText,
        RemoveMonitorCameras,
    }
}
