/*
 * Architecture widths whose values equal their bit counts, 32 and 64.
 */
namespace VideoOS.SoftwareManager.Core.Utils
{
    public enum ArchictureBits
    {
        bit32 = 32,
        bit64 = 64
    }
}
