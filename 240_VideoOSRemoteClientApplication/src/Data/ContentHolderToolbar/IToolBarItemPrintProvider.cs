/*
 * Handed the print toolbar item, typed as ToolbarItemPrint rather than the base.
 */
namespace VideoOS.RemoteClient.Application.Data.ContentHolderToolbar;
public interface IToolBarItemPrintProvider
{
    void PrintSetToolBarItem(ToolbarItemPrint toolBarItem);
}
