/*
 * Byte tags naming a header's kind; the three values are spaced 0x10 apart.
 */
namespace VideoOS.Platform.DriverFramework.Data
{
    public enum HeaderType : byte
    {
        Video = 0x10,
        Audio = 0x20,
        Metadata = 0x30
    }
}
