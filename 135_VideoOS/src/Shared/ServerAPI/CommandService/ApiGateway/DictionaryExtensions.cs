using System.Security.Authentication;
using System.Linq;
using System.Collections.Generic;
using VideoOS.Shared.Tools;
using System.Net.Http;
using VideoOS.Shared.SDK.Common.REST.Query;
using VideoOS.Shared.ServerAPI.Interface.ServerAPI;

namespace VideoOS.Shared.ServerAPI.CommandService.ApiGateway
{
    /// <summary>
    /// Internal helper extensions for Dictionary objects.
    /// </summary>
    internal static class DictionaryExtensions
    {
        /// <summary>
        /// Gets a value from the dictionary, throwing an exception if the key is not found.
        /// </summary>
        /// <typeparam name="T">The type of value to retrieve.</typeparam>
        /// <param name="dictionary">The dictionary.</param>
        /// <param name="key">The key to look up.</param>
        /// <returns>The value associated with the key.</returns>
        /// <exception cref="KeyNotFoundException">Thrown when the key is not found in the dictionary.</exception>
        internal static T GetValue<T>(this IDictionary<string, object> dictionary, string key)
        {
            // A present key whose value is null passes this check, so the cast below yields null
            // for reference types.
            if (dictionary.TryGetValue(key, out var value))
            {
                // The cast does no conversion: a stored long read as int, or a null read as a
                // value type, throws InvalidCastException or NullReferenceException.
                return (T)value;
            }

            // The message names the key so a missing field can be found in the logged response.
            throw new KeyNotFoundException($"Key '{key}' not found in dictionary.");
        }
    }
}
