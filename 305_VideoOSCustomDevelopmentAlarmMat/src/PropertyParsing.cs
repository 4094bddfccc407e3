using System;
using System.Collections.Generic;
using VideoOS.Platform;

namespace VideoOS.CustomDevelopment.AlarmMatrix.Common
{
    /// <summary>
    /// Encapsulates logic for parsing property strings.
    /// </summary>
    public static class PropertyParsing
    {
        #region Parse with Return Value
        #region int

        /// <summary>
        /// Parses the Value given by the Property parameter as an integer.
        /// </summary>
        /// <param name="Property">The Property Value</param>
        /// <param name="DefaultValue">The Default Value returned if the property is not valid</param>
        /// <returns>The parsed property or the default value</returns>
        public static int ParseValue(string Property, int DefaultValue)
        {
            // Overloads without AcceptCondition accept every value that parses.
            return ParseValue(Property, DefaultValue, x => true);
        }

        /// <summary>
        /// Parses the Value given by the Property parameter as an integer.
        /// </summary>
        /// <param name="Property">The Property Value</param>
        /// <param name="DefaultValue">The Default Vlue returned if the property is not valid</param>
        /// <param name="AcceptCondition">Additional condition function restricting the accepted values</param>
        /// <returns>The parsed property or the default value</returns>
        public static int ParseValue(string Property, int DefaultValue, Func<int, bool> AcceptCondition)
        {
            int _result = DefaultValue;
            if (!TryParseValue(Property, AcceptCondition, out _result))
                return DefaultValue;
            return _result;
        }

        #endregion
        #region bool

        /// <summary>
        /// Parses the Value given by the Property parameter as a bool.
        /// </summary>
        /// <param name="Property">The Property Value</param>
        /// <param name="DefaultValue">The Default Value returned if the property is not valid</param>
        /// <returns>The parsed property or the default value</returns>
        public static bool ParseValue(string Property, bool DefaultValue)
        {
            return ParseValue(Property, DefaultValue, x => true);
        }

        /// <summary>
        /// Parses the Value given by the Property parameter as a bool.
        /// </summary>
        /// <param name="Property">The Property Value</param>
        /// <param name="DefaultValue">The Default Vlue returned if the property is not valid</param>
        /// <param name="AcceptCondition">Additional condition function restricting the accepted values</param>
        /// <returns>The parsed property or the default value</returns>
        public static bool ParseValue(string Property, bool DefaultValue, Func<bool, bool> AcceptCondition)
        {
            bool _result = DefaultValue;
            if (!TryParseValue(Property, AcceptCondition, out _result))
                return DefaultValue;
            return _result;
        }

        #endregion
        #region Guid

        /// <summary>
        /// Parses the Value given by the Property parameter as a Guid.
        /// </summary>
        /// <param name="Property">The Property Guid</param>
        /// <param name="DefaultValue">The Default Guid returned if the property is not valid</param>
        /// <returns>The parsed property or the default value</returns>
        public static Guid ParseValue(string Property, Guid DefaultValue)
        {
            return ParseValue(Property, DefaultValue, x => true);
        }

        /// <summary>
        /// Parses the Value given by the Property parameter as a Guid.
        /// </summary>
        /// <param name="Property">The Property Value</param>
        /// <param name="DefaultValue">The Default Guid returned if the property is not valid</param>
        /// <param name="AcceptCondition">Additional condition function restricting the accepted values</param>
        /// <returns>The parsed property or the default value</returns>
        public static Guid ParseValue(string Property, Guid DefaultValue, Func<Guid, bool> AcceptCondition)
        {
            Guid _result = DefaultValue;
            if (!TryParseValue(Property, AcceptCondition, out _result))
                return DefaultValue;
            return _result;
        }

        #endregion
        #region string

        /// <summary>
        /// Parses the Value given by the Property parameter as a string.
        /// </summary>
        /// <param name="Property">The Property string</param>
        /// <param name="DefaultValue">The Default string returned if the property is not valid</param>
        /// <returns>The parsed property or the default value</returns>
        public static string ParseValue(string Property, string DefaultValue)
        {
            return ParseValue(Property, DefaultValue, x => true);
        }

        /// <summary>
        /// Parses the Value given by the Property parameter as a string.
        /// </summary>
        /// <param name="Property">The Property string</param>
        /// <param name="DefaultValue">The Default string returned if the property is not valid</param>
        /// <param name="AcceptCondition">Additional condition function restricting the accepted values</param>
        /// <returns>The parsed property or the default value</returns>
        public static string ParseValue(string Property, string DefaultValue, Func<string, bool> AcceptCondition)
        {
            string _result = DefaultValue;
            if (TryParseValue(Property, AcceptCondition, out _result))
                return _result;
            return DefaultValue;
        }

        #endregion
        #region FQID

        /// <summary>
        /// Parses the Value given by the Property parameter as an FQID.
        /// </summary>
        /// <param name="Property">The Property FQID</param>
        /// <param name="DefaultValue">The Default FQID returned if the property is not valid</param>
        /// <returns>The parsed property or the default value</returns>
        public static FQID ParseValue(string Property, FQID DefaultValue)
        {
            return ParseValue(Property, DefaultValue, x => true);
        }

        /// <summary>
        /// Parses the Value given by the Property parameter as an FQID.
        /// </summary>
        /// <param name="Property">The Property Value</param>
        /// <param name="DefaultValue">The Default FQID returned if the property is not valid</param>
        /// <param name="AcceptCondition">Additional condition function restricting the accepted values</param>
        /// <returns>The parsed property or the default value</returns>
        public static FQID ParseValue(string Property, FQID DefaultValue, Func<FQID, bool> AcceptCondition)
        {
            FQID _result = DefaultValue;
            if (!TryParseValue(Property, AcceptCondition, out _result))
                return DefaultValue;
            return _result;
        }

        #endregion
        #region KeyValuePair<string, string>

        /// <summary>
        /// Parses the Value given by the Property parameter as a KeyValuePair<string, string>.
        /// </summary>
        /// <param name="Property">The Property KeyValuePair<string, string></param>
        /// <param name="DefaultValue">The Default KeyValuePair<string, string> returned if the property is not valid</param>
        /// <returns>The parsed property or the default value</returns>
        public static KeyValuePair<string, string> ParseValue(string Property, KeyValuePair<string, string> DefaultValue)
        {
            return ParseValue(Property, DefaultValue, x => true);
        }

        /// <summary>
        /// Parses the Value given by the Property parameter as a KeyValuePair<string, string>.
        /// </summary>
        /// <param name="Property">The Property KeyValuePair<string, string></param>
        /// <param name="DefaultValue">The Default KeyValuePair<string, string> returned if the property is not valid</param>
        /// <param name="AcceptCondition">Additional condition function restricting the accepted values</param>
        /// <returns>The parsed property or the default value</returns>
        public static KeyValuePair<string, string> ParseValue(string Property, KeyValuePair<string, string> DefaultValue, Func<KeyValuePair<string, string>, bool> AcceptCondition)
        {
            KeyValuePair<string, string> _result = DefaultValue;
            if (!TryParseValue(Property, AcceptCondition, out _result))
                return DefaultValue;
            return _result;
        }

        #endregion
        #endregion
        #region Execute on Success and Return OPS
        #region Integer

        /// <summary>
        /// Parses the Value given by the Property parameter as a integer and only invokes the OnSuccess callback if valid.
        /// </summary>
        /// <param name="Property">The Property Value</param>
        /// <param name="OnSuccess">Callback invoked if the property parses successfully</param>
        public static void ParseValue(string Property, Action<int> OnSuccess)
        {
            ParseValue(Property, x => true, OnSuccess);
        }

        /// <summary>
        /// Parses the Value given by the Property parameter as an integer and only invokes the OnSuccess callback if valid.
        /// </summary>
        /// <param name="Property">The Property Value</param>
        /// <param name="AcceptCondition">Additional condition function restricting the accepted values</param>
        /// <param name="OnSuccess">Callback invoked if the property parses successfully</param>
        public static void ParseValue(string Property, Func<int, bool> AcceptCondition, Action<int> OnSuccess)
        {
            int _result = 0;
            if (TryParseValue(Property, AcceptCondition, out _result))
                OnSuccess(_result);
        }

        #endregion
        #region Boolean

        /// <summary>
        /// Parses the Value given by the Property parameter as a bool and only invokes the OnSuccess callback if valid.
        /// </summary>
        /// <param name="Property">The Property Value</param>
        /// <param name="OnSuccess">Callback invoked if the property parses successfully</param>
        public static void ParseValue(string Property, Action<bool> OnSuccess)
        {
            ParseValue(Property, x => true, OnSuccess);
        }

        /// <summary>
        /// Parses the Value given by the Property parameter as a bool and only invokes the OnSuccess callback if valid.
        /// </summary>
        /// <param name="Property">The Property Value</param>
        /// <param name="AcceptCondition">Additional condition function restricting the accepted values</param>
        /// <param name="OnSuccess">Callback invoked if the property parses successfully</param>
        public static void ParseValue(string Property, Func<bool, bool> AcceptCondition, Action<bool> OnSuccess)
        {
            bool _result = false;
            if (TryParseValue(Property, AcceptCondition, out _result))
                OnSuccess(_result);
        }

        #endregion
        #region Guid

        /// <summary>
        /// Parses the Value given by the Property parameter as a Guid and only invokes the OnSuccess callback if valid.
        /// </summary>
        /// <param name="Property">The Property Guid</param>
        /// <param name="OnSuccess">Callback invoked if the property parses successfully</param>
        public static void ParseValue(string Property, Action<Guid> OnSuccess)
        {
            ParseValue(Property, x => true, OnSuccess);
        }

        /// <summary>
        /// Parses the Value given by the Property parameter as a Guid and only invokes the OnSuccess callback if valid.
        /// </summary>
        /// <param name="Property">The Property Value</param>
        /// <param name="AcceptCondition">Additional condition function restricting the accepted values</param>
        /// <param name="OnSuccess">Callback invoked if the property parses successfully</param>
        public static void ParseValue(string Property, Func<Guid, bool> AcceptCondition, Action<Guid> OnSuccess)
        {
            Guid _result = Guid.Empty;
            if (TryParseValue(Property, AcceptCondition, out _result))
                OnSuccess(_result);
        }

        #endregion
        #region String

        /// <summary>
        /// Parses the Value given by the Property parameter as a string and only invokes the OnSuccess callback if valid.
        /// </summary>
        /// <param name="Property">The Property string</param>
        /// <param name="OnSuccess">Callback invoked if the property parses successfully</param>
        public static void ParseValue(string Property, Action<string> OnSuccess)
        {
            ParseValue(Property, x => true, OnSuccess);
        }

        /// <summary>
        /// Parses the Value given by the Property parameter as a string and only invokes the OnSuccess callback if valid.
        /// </summary>
        /// <param name="Property">The Property Value</param>
        /// <param name="AcceptCondition">Additional condition function restricting the accepted values</param>
        /// <param name="OnSuccess">Callback invoked if the property parses successfully</param>
        public static void ParseValue(string Property, Func<string, bool> AcceptCondition, Action<string> OnSuccess)
        {
            string _result = Property;
            if (TryParseValue(Property, AcceptCondition, out _result))
                OnSuccess(_result);
        }

        #endregion
        #region FQID

        /// <summary>
        /// Parses the Value given by the Property parameter as an FQID and only invokes the OnSuccess callback if valid.
        /// </summary>
        /// <param name="Property">The Property FQID</param>
        /// <param name="OnSuccess">Callback invoked if the property parses successfully</param>
        public static void ParseValue(string Property, Action<FQID> OnSuccess)
        {
            ParseValue(Property, x => true, OnSuccess);
        }

        /// <summary>
        /// Parses the Value given by the Property parameter as an FQID and only invokes the OnSuccess callback if valid.
        /// </summary>
        /// <param name="Property">The Property Value</param>
        /// <param name="AcceptCondition">Additional condition function restricting the accepted values</param>
        /// <param name="OnSuccess">Callback invoked if the property parses successfully</param>
        public static void ParseValue(string Property, Func<FQID, bool> AcceptCondition, Action<FQID> OnSuccess)
        {
            FQID _result;
            if (TryParseValue(Property, AcceptCondition, out _result))
                OnSuccess(_result);
        }

        #endregion
        #region KeyValuePair<string, string>

        /// <summary>
        /// Parses the Value given by the Property parameter as an KeyValuePair<string, string> and only invokes the OnSuccess callback if valid.
        /// </summary>
        /// <param name="Property">The Property KeyValuePair<string, string></param>
        /// <param name="OnSuccess">Callback invoked if the property parses successfully</param>
        public static void ParseValue(string Property, Action<KeyValuePair<string, string>> OnSuccess)
        {
            ParseValue(Property, x => true, OnSuccess);
        }

        /// <summary>
        /// Parses the Value given by the Property parameter as an KeyValuePair<string, string> and only invokes the OnSuccess callback if valid.
        /// </summary>
        /// <param name="Property">The Property Value</param>
        /// <param name="AcceptCondition">Additional condition function restricting the accepted values</param>
        /// <param name="OnSuccess">Callback invoked if the property parses successfully</param>
        public static void ParseValue(string Property, Func<KeyValuePair<string, string>, bool> AcceptCondition, Action<KeyValuePair<string, string>> OnSuccess)
        {
            KeyValuePair<string, string> _result;
            if (TryParseValue(Property, AcceptCondition, out _result))
                OnSuccess(_result);
        }

        #endregion
        #endregion

        #region TryParse
        #region int

        /// <summary>
        /// Tries to parse the specified string as an integer.
        /// </summary>
        /// <param name="Property">string property to parse</param>
        /// <param name="AcceptCondition">Additional condition function restricting the accepted value</param>
        /// <param name="Result">successfully parsed property value</param>
        /// <returns>true if the string could be parsed as an integer and was accepted as valid</returns>
        public static bool TryParseValue(string Property, Func<int, bool> AcceptCondition, out int Result)
        {
            // Result is always assigned, even on failure, where it is 0 or whatever TryParse left.
            // The callers ignore it when the method returns false.
            Result = 0;
            return !String.IsNullOrWhiteSpace(Property) && Int32.TryParse(Property, out Result) && AcceptCondition(Result);
        }

        #endregion
        #region bool

        /// <summary>
        /// Tries to parse the specified string as a bool.
        /// </summary>
        /// <param name="Property">string property to parse</param>
        /// <param name="AcceptCondition">Additional condition function restricting the accepted value</param>
        /// <param name="Result">successfully parsed property value</param>
        /// <returns>true if the string could be parsed as a bool and was accepted as valid</returns>
        public static bool TryParseValue(string Property, Func<bool, bool> AcceptCondition, out bool Result)
        {
            Result = false;
            return !String.IsNullOrWhiteSpace(Property) && Boolean.TryParse(Property, out Result) && AcceptCondition(Result);
        }

        #endregion
        #region Guid

        /// <summary>
        /// Tries to parse the specified string as a Guid.
        /// </summary>
        /// <param name="Property">string property to parse</param>
        /// <param name="AcceptCondition">Additional condition function restricting the accepted value</param>
        /// <param name="Result">successfully parsed property value</param>
        /// <returns>true if the string could be parsed as a Guid and was accepted as valid</returns>
        public static bool TryParseValue(string Property, Func<Guid, bool> AcceptCondition, out Guid Result)
        {
            Result = Guid.Empty;
            return !String.IsNullOrWhiteSpace(Property) && Guid.TryParse(Property, out Result) && AcceptCondition(Result);
        }

        #endregion
        #region string

        /// <summary>
        /// Tries to parse the specified string as a string.
        /// </summary>
        /// <param name="Property">string property to parse</param>
        /// <param name="AcceptCondition">Additional condition function restricting the accepted value</param>
        /// <param name="Result">successfully parsed property value</param>
        /// <returns>true if the string could be parsed as a string and was accepted as valid</returns>
        public static bool TryParseValue(string Property, Func<string, bool> AcceptCondition, out string Result)
        {
            Result = null;
            // The comparison is always true. It exists only to assign Result inside the
            // expression, after AcceptCondition has passed.
            return !String.IsNullOrWhiteSpace(Property) && AcceptCondition(Property) && Property == (Result = Property);
        }

        #endregion
        #region FQID

        /// <summary>
        /// Tries to parse the specified string as a FQID.
        /// </summary>
        /// <param name="Property">string property to parse</param>
        /// <param name="AcceptCondition">Additional condition function restricting the accepted value</param>
        /// <param name="Result">successfully parsed property value</param>
        /// <returns>true if the string could be parsed as a FQID and was accepted as valid</returns>
        public static bool TryParseValue(string Property, Func<FQID, bool> AcceptCondition, out FQID Result)
        {
            FQID _result = null;
            if (!String.IsNullOrWhiteSpace(Property))
            {
                try
                {
                    _result = new FQID(Property);
                    if (AcceptCondition(_result))
                    {
                        Result = _result;
                        return true;
                    }
                }
                catch { }
            }
            // On failure Result may still hold the parsed FQID that AcceptCondition rejected. It
            // is null when parsing failed.
            Result = _result;
            return false;
        }

        #endregion
        #region KeyValuePair<string, string>

        /// <summary>
        /// Tries to parse the specified string as a KeyValuePair<string, string>.
        /// </summary>
        /// <param name="Property">string property to parse</param>
        /// <param name="AcceptCondition">Additional condition function restricting the accepted value</param>
        /// <param name="Result">successfully parsed property value</param>
        /// <returns>true if the string could be parsed as a KeyValuePair<string, string> and was accepted as valid</returns>
        public static bool TryParseValue(string Property, Func<KeyValuePair<string, string>, bool> AcceptCondition, out KeyValuePair<string, string> Result)
        {
            KeyValuePair<string, string> _result = new KeyValuePair<string, string>();
            if (!String.IsNullOrWhiteSpace(Property))
            {
                int iSplitPoint = Property.LastIndexOf(';');
                int iIndex;
                if ((iIndex = iSplitPoint) >= 0 &&
                    iIndex < Property.Length - 1)
                {
                    try
                    {
                        _result = new KeyValuePair<string, string>(Property.Substring(0, iIndex), Property.Substring(iIndex + 1));
                        if (AcceptCondition(_result))
                        {
                            Result = _result;
                            return true;
                        }
                    }
                    catch { }
                }
            }
            // On failure Result may be the pair that was rejected, or a default pair with null key
            // and value.
            Result = _result;
            return false;
        }

        #endregion
        #endregion
    }
}
