namespace VideoOS.Platform.AccessControl.Internal.Data
{
    /// <summary>
    /// Const. with Allowed values for properties ValueType communicated from access control plugin to client
    /// </summary>
    public class AccessControlValueTypes
    {
        /// <summary>
        /// String type property
        /// Extra allowed value type parameters allowed: StringTypeMinLength. StringTypeMaxLength
        /// </summary>
        public const string StringType = "StringType";

        /// <summary>
        /// Password String type property - user generates a new password value
        /// Extra allowed value type parameters allowed: PasswordStringTypeMinLength. PasswordStringTypeMaxLength
        /// </summary>
        public const string PasswordStringType = "PasswordStringType";

        /// <summary>
        /// Bool type property
        /// No extra allowed value type parameters
        /// </summary>
        public const string BoolType = "BoolType";

        /// <summary>
        /// Int type property
        /// Extra allowed value type parameters allowed: IntTypeMinValue, IntTypeMaxValue
        /// </summary>
        public const string IntType = "IntType";

        /// <summary>
        /// Enum type property
        /// Extra allowed value type parameters: EnumTypeValueKey, EnumTypeValueDisplayNamePrefix_ ...
        /// </summary>
        public const string EnumType = "EnumType";
    }

    /// <summary>
    /// Const. with Allowed value keys 
    /// </summary>
    public sealed class AccessControlValueTypeProperties
    {
        /// <summary>
        /// Allowed value key
        /// String type property minimum length
        /// </summary>
        public const string StringTypeMinLength = "StringTypeMinLength";

        /// <summary>
        /// Allowed value key
        /// String type property maximum length
        /// </summary>
        public const string StringTypeMaxLength = "StringTypeMaxLength";

        /// <summary>
        /// Allowed value key
        /// PasswordString type property minimum length
        /// </summary>
        public const string PasswordStringTypeMinLength = "PasswordStringTypeMinLength";

        /// <summary>
        /// Allowed value key
        /// PasswordString type property maximum length
        /// </summary>
        public const string PasswordStringTypeMaxLength = "PasswordStringTypeMaxLength";

        /// <summary>
        /// Allowed value key
        /// Int type minimum value
        /// </summary>
        public const string IntTypeMinValue = "IntTypeMinValue";

        /// <summary>
        /// Allowed value key
        /// Int type maximum value
        /// </summary>
        public const string IntTypeMaxValue = "IntTypeMaxValue";

        /// <summary>
        /// Allowed value key
        /// Value of enum type property
        /// Should be a value of EnumTypeValueDisplayNamePrefix_'EnumValue'
        /// </summary>
        public const string EnumTypeValueKey = "EnumTypeValueKey";

        /// <summary>
        /// Allowed value key.
        /// Each allowed enum value should be converted to {EnumTypeValueDisplayNamePrefix_}+'Enumvalue'
        /// </summary>
        public const string EnumTypeValueDisplayNamePrefix = "EnumTypeValueDisplayNamePrefix_";
    }
}
