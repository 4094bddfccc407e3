/*
 * Reads typed values out of string parameter dictionaries, falling back to a given default when a
 * key is absent, and copies one dictionary into another.
 */
using System;
using System.Collections.Generic;
using VideoOS.Mobile.Portable.Utilities;

namespace VideoOS.Mobile.SDK.Portable.Server.Base
{
    internal class CapabilitiesHelper
    {
        internal delegate T Convertor<T>(string value);

        /// <summary>
        /// Case-sensitive: only the exact string "Yes" maps to true.
        /// </summary>
        internal static readonly Convertor<bool> BoolConvertor = (value) => value == "Yes";

        /// <summary>
        /// An absent key returns defaultValue without calling convertor; a present key always goes
        /// through convertor, even when its value is empty.
        /// </summary>
        public static T Extract<T>(Dictionary<string, string> serverParams, string paramName, 
            Convertor<T> convertor, T defaultValue)
        {
            var result = defaultValue; 
            if (serverParams.ContainsKey(paramName))
            {
                result = convertor(serverParams[paramName]);
            }

            return result;
        }

        public static bool ExtractBool(Dictionary<string, string> serverParams, string paramName, bool defaultValue)
        {
            return Extract(serverParams, paramName, BoolConvertor, defaultValue);
        }

        public static Guid ExtractGuid(Dictionary<string, string> serverParams, string paramName, Guid defaultValue)
        {
            return Extract(serverParams, paramName, ParamsHelper.GuidConvertion, defaultValue);
        }

        /// <summary>
        /// Source keys overwrite matching destination keys; destination keys not in source stay as
        /// they are.
        /// </summary>
        public static void CopyDictionary<TKey, TValue>(Dictionary<TKey, TValue> source, Dictionary<TKey, TValue> destination)
        {
            foreach (var pair in source)
            {
                destination[pair.Key] = pair.Value;
            }
        }
    }
}
