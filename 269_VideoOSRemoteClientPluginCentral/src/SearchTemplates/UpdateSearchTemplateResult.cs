/*
 * Result of updating a search template: the success flag and error message from the base result,
 * plus the template the update returned.
 */
namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.SearchTemplates
{
    public class UpdateSearchTemplateResult : Result, IUpdateSearchTemplateResult
    {
        public ISearchTemplate SearchTemplate { get; set; }

        public UpdateSearchTemplateResult(ISearchTemplate searchTemplate, bool success, string errorMessage) : base(success, errorMessage)
        {
            this.SearchTemplate = searchTemplate;
        }
    }
}
