namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.ViewModels.Data
{
    /// <summary>
    /// Builds space-joined lists such as durations without a leading separator.
    /// </summary>
    internal static class StringBuilderExtensions
    {
        /// <summary>
        /// If the builder is empty, append the <paramref name="str"/>. 
        /// Otherwise, first prefix <paramref name="str"/> with a <paramref name="prefixIfNotEmpty"/> and then append it
        /// </summary>
        internal static System.Text.StringBuilder AppendWithPrefix(this System.Text.StringBuilder builder, string str, string prefixIfNotEmpty = " ")
        {
            // The separator goes only between items, so a first append never starts with the
            // prefix.
            if(builder.Length != 0)
            {
                return builder.Append(prefixIfNotEmpty).Append(str);
            }
            return builder.Append(str);
        }
    }
}
