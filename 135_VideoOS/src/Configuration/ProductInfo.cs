/*
 * Holds product identity constants in an abstract class, so the class cannot be created directly
 * and is only used through its constant fields.
 */
namespace VideoOS.Configuration
{
    internal abstract class ProductInfo
    {
        public const string Company = "";
        public const string Product = "Common Components";
        public const string Copyright = "";
        public const string Trademark = "";
        public const string Major = "1";
        public const string Minor = "0";
        public const string Build = "0";
        public const string Revision = "0";
        public const string ProductVersion = Major + "." + Minor + "." + Build + "." + Revision;
    }
}
