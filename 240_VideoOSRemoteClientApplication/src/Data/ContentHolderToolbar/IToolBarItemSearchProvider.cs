/*
 * Handed the search toolbar item, typed as ToolBarItemSearch rather than the base.
 */
namespace VideoOS.RemoteClient.Application.Data.ContentHolderToolbar;

public interface IToolBarItemSearchProvider
{
    void SearchSetToolBarItem(ToolBarItemSearch toolBarItem);
}
