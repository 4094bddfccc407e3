namespace VideoOS.Installer.Interfaces
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Offers convenient extension methods to get values.
    /// </summary>
    public static class ParametersExtension
    {
        /// <summary>
        /// Gets a bool value from parameters dictionary by the specified parameter name.
        /// </summary>
        /// <param name="parameters">The dictionary to get value from.</param>
        /// <param name="paramName">The key value in dictionary.</param>
        /// <returns>The parameters value as bool. If parameters value is null or cannot be interpreted, false is returned.</returns>
        public static bool GetValueAsBoolean(this Dictionary<string, string> parameters, string paramName)
        {
            // Missing keys and unparsable values both yield false here, so false cannot tell
            // absence from an explicit "False".
            return parameters.GetValueAsBoolean(paramName, fallbackValue: false);
        }

        /// <summary>
        /// Gets a bool value from parameters dictionary by the specified parameter name.
        /// </summary>
        /// <param name="parameters">The dictionary to get value from.</param>
        /// <param name="paramName">The key value in dictionary.</param>
        /// <param name="fallbackValue">The fallback value to use in case the actual value cannot be retrieved.</param>
        /// <returns>The parameters value as bool. If parameters value is null or cannot be interpreted, the <paramref name="fallbackValue"/> is returned.</returns>
        public static bool GetValueAsBoolean(this Dictionary<string, string> parameters, string paramName, bool fallbackValue)
        {
            // Value is safe to read because a non-null fallback is passed, so the private overload
            // never returns null on this path.
            return GetValueAsNullableBoolean(parameters, paramName, (bool?)fallbackValue).Value;
        }

        /// <summary>
        /// Gets a bool value from parameters dictionary by the specified parameter name.
        /// </summary>
        /// <param name="parameters">The dictionary to get value from.</param>
        /// <param name="paramName">The key value in dictionary.</param>
        /// <returns>The parameters value as nullable bool. If parameters value is null or cannot be interpreted, null is returned.</returns>
        public static bool? GetValueAsNullableBoolean(this Dictionary<string, string> parameters, string paramName)
        {
            return GetValueAsNullableBoolean(parameters, paramName, fallbackValue: null);
        }

        /// <summary>
        /// Returns fallbackValue when the key is absent or bool.TryParse fails; TryParse accepts
        /// only "True"/"False" case-insensitively with surrounding whitespace, so "1" or "yes" fall
        /// back.
        /// </summary>
        private static bool? GetValueAsNullableBoolean(Dictionary<string, string> parameters, string paramName, bool? fallbackValue)
        {
            // A null paramName makes TryGetValue throw ArgumentNullException; a null dictionary
            // fails here too, unlike GetValueOrNull which checks it explicitly.
            if (!parameters.TryGetValue(paramName, out var value))
            {
                return fallbackValue;
            }

            return !bool.TryParse(value, out var result)
                ? fallbackValue
                : (bool?)result;
        }

        /// <summary>
        /// Gets the value or null from the parameters dictionary by the specified parameter name.
        /// </summary>
        /// <param name="parameters">The dictionary to get value from.</param>
        /// <param name="paramName">The key value in dictionary.</param>
        /// <exception cref="ArgumentNullException">The exception that is thrown when the method is called with <paramref name="parameters"/> dictionary as null.</exception>
        /// <returns>The parameters value as string. If the parameter name cannot be found, null will be returned.</returns>
        public static string GetValueOrNull(this Dictionary<string, string> parameters, string paramName)
        {
            // Checked explicitly so the error names the parameter instead of surfacing as a
            // NullReferenceException from the extension call.
            if (parameters == null)
            {
                throw new ArgumentNullException(nameof(parameters));
            }

            return parameters.TryGetValue(paramName, out var value) ? value : null;
        }
    }
}
