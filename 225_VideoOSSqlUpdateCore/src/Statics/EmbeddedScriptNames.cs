/*
 * Names of the embedded baseline scripts, each starting with a dotted number.
 */
namespace VideoOS.SqlUpdate.Core.Statics
{
    public static class EmbeddedScriptNames
    {
        public const string Schemas = "0.0.1.Schemas";
        public const string UserDefinedTypes = "0.0.2.UserDefinedTypes";
        public const string Tables = "0.0.3.Tables";
        public const string Data = "0.0.4.Data";
        public const string Indexes = "0.0.5.Indexes";
        public const string ForeignKeys = "0.0.6.ForeignKeys";
        /// <summary>
        /// Views are numbered 0.0.8 and UserDefinedFunctions 0.0.7, so declaration order here
        /// differs from numeric order; ordering by the number puts functions before views.
        /// </summary>
        public const string Views = "0.0.8.Views";
        public const string UserDefinedFunctions = "0.0.7.UserDefinedFunctions";
        public const string Triggers = "0.0.9.Triggers";
        public const string StoredProcedures = "0.0.10.StoredProcedures";
    }
}
