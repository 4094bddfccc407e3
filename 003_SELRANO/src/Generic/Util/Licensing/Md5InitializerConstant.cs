/*
 * Four standard MD5 initial state words, A to D, as uint values.
 */
namespace SELRANO.Generic.Util.Licensing
{
    internal enum Md5InitializerConstant : uint
    {
        A = 0x67452301,
        B = 0xefcdab89,
        C = 0x98badcfe,
        D = 0x10325476
    }

}
