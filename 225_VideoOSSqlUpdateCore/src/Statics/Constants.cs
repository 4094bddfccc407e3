/*
 * Shared fixed names and defaults used across the update code.
 */
namespace VideoOS.SqlUpdate.Core.Statics
{
    public static class Constants
    {
        /// <summary>
        /// Equal to EmbeddedScriptNames.StoredProcedures, the highest-numbered embedded baseline
        /// script.
        /// </summary>
        public const string LastBaselineScriptName = "0.0.10.StoredProcedures";
        public const string UpgradeHistoryTableName = "dbo.UpgradeHistory";
        public const string MasterKeyId = "49c1d447-0c9f-4814-8c34-73937fe87073";
        public const string DefaultSchema = "dbo";
        public const string DefaultProduct = "XPCO";
    }
}
