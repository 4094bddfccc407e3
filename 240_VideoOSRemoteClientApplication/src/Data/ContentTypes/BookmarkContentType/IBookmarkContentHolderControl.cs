/*
 * Bookmark content holder control: top, bottom and error slots each take any WPF UIElement. It
 * also has an error mode, panel hide and unhide calls, and an automation id.
 */
using System.Windows;

namespace VideoOS.RemoteClient.Application.Data.ContentTypes.BookmarkContentType;
internal interface IBookmarkContentHolderControl
{
    void ShowErrorMode();
    void UnhideBookmarkPanels();
    void HideBookmarkPanels();
    void SetTopContent(System.Windows.UIElement uiElement);
    void SetBottomContent(System.Windows.UIElement uiElement);
    void SetErrorContent(System.Windows.UIElement uiElement);
    void SetAutomationId(string id);
}
