/*
 * Holds product-wide string constants, with the four version parts joined into one dotted version
 * string.
 */
namespace VideoOS.Configuration
{
    abstract class ProductInfo
    {
		public const string Company					= "Contoso Vision Ltd";
		public const string Product					= "Common Components";
		public const string Copyright				= "Copyright © 2000-2010 Contoso Vision Ltd. All rights reserved";
		public const string Trademark				= "";

		public const string Major					= "5";
        public const string Minor					= "5";
        public const string Build					= "60036";
        public const string BuildDate				= "2011-09-29T17:01:52+02:00";
        public const string Revision				= "4";

        /// <summary>
        /// Const concatenation is folded at compile time, so Major 5, Minor 5, Build 60036 and
        /// Revision 4 give "5.5.60036.4".
        /// </summary>
        public const string ProductVersion			= Major + "." + Minor + "." + Build + "." + Revision;
    }
}
