/*
 * Abstract WPF UserControl base for an add-in's properties editor. It is initialized with the
 * add-in definition and the view item it edits, and then closed.
 */
using System.Windows;
using System.Windows.Controls;
using VideoOS.RemoteClient.Application.Data.Configuration;

namespace VideoOS.RemoteClient.Application.Data.ViewItemAddIn
{
  public abstract class ViewItemAddInPropertiesUserControlBase : UserControl
  {
    public abstract Size PreferredSize { get; }

    public abstract void Init(ViewItemAddInDefinition viewItemAddInDefinition, ViewItemBase viewItem);

    public abstract void Close();
  }
}
