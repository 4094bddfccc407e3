/*
 * Abstract contract for a view item add-in. Each add-in exposes a Guid identity and produces the
 * content control, the properties content and its template for a view item.
 */
using System;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.UI.Common.WPF.Annotations;

#nullable enable
namespace VideoOS.RemoteClient.Application.Data.ViewItemAddIn
{
  public abstract class ViewItemAddInBase
  {
    /// <summary>
    /// Key under which ViewItemAddInManager registers and looks up this add-in.
    /// </summary>
    public abstract Guid Id { get; }

    public abstract ViewItemAddInContentUserControlBase GenerateViewItemAddInContentUserControl();

    public abstract object GenerateViewItemAddInPropertiesContent(
      [NotNull] IControllerManager controllerManager,
      ViewItemAddInDefinition viewItemAddInDefinition,
      ViewItemBase viewItem);

    public abstract object GenerateViewItemAddInPropertiesContentTemplate();
  }
}
