using System;

namespace VideoOS.Platform.SDK.Config
{
    /// <summary>
    /// A device of a recorder in the SDK's configuration: a camera, microphone, speaker, metadata device, output or user-defined event.
    /// </summary>
    internal interface IDevice
    {
        string Name { get; set; }
        Guid Guid { get; set; }
        IRecorder Recorder { get; set; }
        string DBExportName { get; }
        PositioningInformation PositioningInformation { get; }
        bool Disabled { get; set; }
    }
}
