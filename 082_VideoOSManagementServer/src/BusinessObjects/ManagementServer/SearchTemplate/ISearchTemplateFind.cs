/*
 * Carries a stored paged search: its Id, Count results taken from StartIndex, a keyword filter,
 * and whether PrivateOnly narrows the results.
 */
using System;

namespace VideoOS.Management.Server.BusinessObjects.ManagementServer.SearchTemplate
{
    public interface ISearchTemplateFind
    {
        Guid Id { get; set; }
        int Count { get; set; }
        int StartIndex { get; set; }
        string KeywordFilter { get; set; }
        bool PrivateOnly { get; set; }
    }
}
