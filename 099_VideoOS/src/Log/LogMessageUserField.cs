namespace VideoOS.Log
{
    /// <summary>
    /// User Field object, see UserField.docx for more information.
    /// </summary>
    public struct LogMessageUserField
    {
        /// <summary>
        /// The name of the field. If specified this is used when logging messages.
        /// </summary>
        public string FieldName;
        /// <summary>
        /// The type of data. Like Text, TextMemo, Date, DateTime, Currency, etc. These have to 
        /// match the types supported in Microsoft SQLServer 2005.
        /// This will map 1-1 with the SQL type - even custom types if supported in Microsoft SQLServer 2005.
        /// </summary>
        public string Type;
        /// <summary>
        /// A value. This should map to the type - or forcefully be coerced any how.
        /// </summary>
        public string Value;
    }
}
