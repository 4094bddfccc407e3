namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.SearchTemplates
{
    /// <summary>
    /// The base result shape for template operations. Callers check Success before using any other
    /// member.
    /// </summary>
    public interface IResult
    {
        /// <summary>
        /// Whether the intended operation succeeded.
        /// </summary>
        bool Success { get; }

        /// <summary>
        /// <b>If successful:</b>
        /// <para>Empty string.</para>
        /// <b>If unsuccessful:</b>
        /// <para>Useful error information that can be displayed to end users on the GUI.</para>
        /// </summary>
        string ErrorMessage { get; }
    }
}
