/*
 * Supplies migration table names as constants for two temporary corporate tables, plus a static
 * field for security keys.
 */
namespace VideoOS.IdentityServer.Data.Migrations.XPCO
{
    public class TableNames
    {
        public const string TempCorporateBasicUsers = "TempCorporateBasicUsers";
        public const string TempAdminIdentities = "TempCorporateAdminIdentities";

        public TableNames()
        {
        }

        /// <summary>
        /// This is a mutable static field, not const, so it can be reassigned at runtime.
        /// </summary>
        public static string SecurityKeys = "SecurityKey";
    }
}
