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
    }
}
