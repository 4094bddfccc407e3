/*
 * Substitutes named placeholders: every "{id}" becomes "5" for paramName "id" and paramValue "5".
 */
namespace VideoOS.LogServer.Extensions
{
    /// <summary>
    /// Extensions of <see cref="string"/>.
    /// </summary>
    internal static class StringExtensions
    {
        public static string ReplaceParameter(this string value, string paramName, string paramValue)
        {
            return value.Replace("{" + paramName + "}", paramValue);
        }
    }
}
