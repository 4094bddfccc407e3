namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.SearchTemplates
{
    /// <summary>
    /// The update result. SearchTemplate is null on failure.
    /// </summary>
    public interface IUpdateSearchTemplateResult : IResult
    {
        /// <summary>
        /// The updated Search Template object. Populated with the new data attributes.
        /// </summary>
        ISearchTemplate SearchTemplate { get; }
    }
}
