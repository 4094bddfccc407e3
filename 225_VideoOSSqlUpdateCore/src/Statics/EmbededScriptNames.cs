namespace VideoOS.SqlUpdate.Core.Statics
{
    public static class EmbededScriptNames
    {
        /// <summary>
        /// Each name is a dotted number and a category. The unprefixed, IDP and IM groups each hold
        /// the same nine categories numbered 1 to 9.
        /// </summary>
        public const string Schemas = "0.0.1.Schemas";
        public const string UserDefinedTypes = "0.0.2.UserDefinedTypes";
        public const string Tables = "0.0.3.Tables";
        public const string Data = "0.0.4.Data";
        public const string Indexes = "0.0.5.Indexes";
        public const string ForeignKeys = "0.0.6.ForeignKeys";
        /// <summary>
        /// Views carry number 8 and user-defined functions 7, even though views are declared first;
        /// the number in the string, not declaration order, is what differs between names.
        /// </summary>
        public const string Views = "0.0.8.Views";
        public const string UserDefinedFunctions = "0.0.7.UserDefinedFunctions";
        public const string Triggers = "0.0.9.Triggers";
        /// <summary>
        /// IDP names repeat the unprefixed set with an "IDP." prefix and the same numbers.
        /// </summary>
        public const string IdpSchemas = "IDP.0.0.1.Schemas";
        public const string IdpUserDefinedTypes = "IDP.0.0.2.UserDefinedTypes";
        public const string IdpTables = "IDP.0.0.3.Tables";
        public const string IdpData = "IDP.0.0.4.Data";
        public const string IdpIndexes = "IDP.0.0.5.Indexes";
        public const string IdpForeignKeys = "IDP.0.0.6.ForeignKeys";
        public const string IdpViews = "IDP.0.0.8.Views";
        public const string IdpUserDefinedFunctions = "IDP.0.0.7.UserDefinedFunctions";
        public const string IdpTriggers = "IDP.0.0.9.Triggers";
        /// <summary>
        /// IM names follow the same pattern with an "IM." prefix, so all three groups line up by
        /// category number.
        /// </summary>
        public const string ImSchemas = "IM.0.0.1.Schemas";
        public const string ImUserDefinedTypes = "IM.0.0.2.UserDefinedTypes";
        public const string ImTables = "IM.0.0.3.Tables";
        public const string ImData = "IM.0.0.4.Data";
        public const string ImIndexes = "IM.0.0.5.Indexes";
        public const string ImForeignKeys = "IM.0.0.6.ForeignKeys";
        public const string ImViews = "IM.0.0.8.Views";
        public const string ImUserDefinedFunctions = "IM.0.0.7.UserDefinedFunctions";
        public const string ImTriggers = "IM.0.0.9.Triggers";
    }
}
