namespace VideoOS.Mobile.Portable.Maps
{
    /// <summary>
    /// Kind of a map item; MapItemTypesHelper maps the type ids of MapItemConstants to it.
    /// </summary>
    public enum MapItemTypes
    {
        Unknown = 0,
        Map,
        Hotzone,
        Text,
        Camera,
        Microphone,
        Speaker,
        Event,
        Output,
        PtzPreset,
        PtzCamera,
        Server,
        Plugin,
        InterconnectedHw,
    }
}
