/*
 * Compile-time version constants, where CommunicationVersion is built from Major and Minor alone,
 * giving "10.1" regardless of Build and Revision.
 */
namespace VideoOS.Mobile
{
	public abstract class ProductInfo
	{
		public const string Major = "10";
		public const string Minor = "1";
		public const string Build = "3100";

		public const string BuildDate = "25-04-2016 17:42:00";

		public const string Revision = "1";

		public const string ProductVersion = "10.1.3100.1";

		/// <summary>
		/// Version for communication compatibility, Major.Minor
		/// </summary>
		public const string CommunicationVersion = Major + "." + Minor;
	}
}
