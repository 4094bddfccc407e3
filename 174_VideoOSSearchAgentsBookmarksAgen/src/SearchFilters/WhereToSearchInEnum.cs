/*
 * Chooses the bookmark text a keyword search examines; values match combo positions.
 */
namespace VideoOS.SearchAgents.BookmarksAgent.SearchFilters
{
    public enum WhereToSearchInEnum
    {
        HeaderAndDescription = 0,
        Header = 1,
        Description = 2
    }
}
