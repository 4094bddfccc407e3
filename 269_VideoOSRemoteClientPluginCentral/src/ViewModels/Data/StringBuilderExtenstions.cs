/*
 * Appends a string, putting the prefix (a space by default) in front only when the builder already
 * holds text.
 */
using System.Text;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.ViewModels.Data
{
    internal static class StringBuilderExtenstions
    {
        internal static StringBuilder AppendWithPrefix(this StringBuilder builder, string str, string prefixIfNotEmpty = " ")
        {
            return builder.Length == 0 ? builder.Append(str) : builder.Append(prefixIfNotEmpty).Append(str);
        }
    }
}
