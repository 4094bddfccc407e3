/*
 * Holds constant product identification strings, fixed at compile time for use elsewhere.
 */
namespace VideoOS.Common
{
    internal static class ProductInfo
    {
        public const string Product = "VideoOS";
        public const string ProductLine = "83A8680E-30B1-46d7-8FD2-CB3D0BF7DB9E";
        public const string SubProduct = "";
    }
}
