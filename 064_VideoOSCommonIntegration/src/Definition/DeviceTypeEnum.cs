namespace VideoOS.Common.Integration.Definition
{
    /// <summary>
    /// The kinds of device that a hardware definition and the configuration know.
    /// </summary>
    public enum DeviceTypeEnum
    {
        Unknown,
        Camera,
        AudioInput,
        AudioOutput,
        Input,
        Output,
        Metadata,
        Microphone = AudioInput,
        Speaker = AudioOutput,
        InputUnit = Input,
        RelayOutput = Output,
        SpeakerChannel = AudioOutput,
        // Kinds the recording server's (221) image server and pipeline also name: a whole
        // hardware, any kind, a cluster, and two device types of one make whose audio it delays.
        All = Metadata + 1,
        Hardware,
        Cluster,
        iPIX_Megapixel,
        iPIX_OmniMountSub,
    }
}
