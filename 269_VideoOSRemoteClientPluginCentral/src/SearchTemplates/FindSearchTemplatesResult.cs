/*
 * Pairs the success flag and error message from the base result with the list of search templates
 * a find operation returned; the list can be replaced after construction.
 */
using System.Collections.Generic;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.SearchTemplates
{
    public class FindSearchTemplatesResult : Result, IFindSearchTemplatesResult
    {
        public List<ISearchTemplate> SearchTemplates { get; set; }

        public FindSearchTemplatesResult(List<ISearchTemplate> searchTemplates, bool success, string errorMessage) : base(success, errorMessage)
        {
            this.SearchTemplates = searchTemplates;
        }
    }
}
