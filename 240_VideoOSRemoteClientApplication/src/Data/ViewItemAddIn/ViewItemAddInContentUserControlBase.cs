/*
 * Abstract WPF UserControl base that an add-in supplies as the visible content of a view item. A
 * host initializes it with a workroom, content holder and add-in definition, asks it for toolbar
 * items and its preferred size, and closes it.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Data.ContentHolderToolbar;
using VideoOS.RemoteClient.Application.Data.ContentTypes;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.UI.ContentHolderToolbar;

namespace VideoOS.RemoteClient.Application.Data.ViewItemAddIn
{
  public abstract class ViewItemAddInContentUserControlBase : UserControl
  {
    public abstract Size PreferredSize { get; }

    public abstract void Init(
      IWorkroom workroom,
      ContentHolderBase contentHolderBase,
      ViewItemAddInDefinition viewItemAddInDefinition);

    public abstract void Close();

    /// <summary>
    /// Toolbar entries this add-in contributes, built from the toolbar's application state.
    /// </summary>
    public abstract Collection<ContentHolderToolbarItemBase> GetAddInToolBarItems(
      IToolbarAppState toolBarAppState);
  }
}
