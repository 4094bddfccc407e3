/*
 * Holds one static, mutable list of two claim names, shared by every caller in the process.
 */
using System.Collections.Generic;

namespace VideoOS.IdentityServer.Repositories
{
    public class BlacklistedUserClaims
    {
        public static List<string> Blacklist { get; } = new()
        {
            "MigrateSalt",
            "MigrateEncryptionMethod"
        };
    }
}
