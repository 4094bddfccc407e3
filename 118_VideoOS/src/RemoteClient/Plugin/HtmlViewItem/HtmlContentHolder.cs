using System;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Data.ContentHolderToolbar;
using VideoOS.RemoteClient.Application.Data.ContentTypes;
using VideoOS.RemoteClient.Application.Data.Options;
using VideoOS.Common.SharedComponent.Options;
using VideoOS.Shared;

namespace VideoOS.RemoteClient.Plugin.HtmlViewItem
{
  /// <summary>
  /// A HTML document is shown in <see cref="HtmlContentHolderForm"/>.
  /// </summary>
  public class HtmlContentHolder : ContentHolderBase, IToolBarItemSendCameraToSmartWallProvider
  {
    private ToolBarItemSendCameraToSmartWall _toolBarItemSendCameraToSmartWall;

    /// <param name="viewItem">type of view item to display</param>
    public HtmlContentHolder(ViewItemBase viewItem, IWorkroom workroom)
      : base(viewItem, workroom, new HtmlContentHolderForm(viewItem, workroom))
    {
      // Any property change on the view item reloads the form; this handler is removed in Close.
      viewItem.PropertyChangedEvent += viewItem_PropertyChangedEvent;

      UiComponentForm.ClickEvent += HtmlContentHolder_ClickEvent;
      UiComponentForm.DoubleClickEvent += HtmlContentHolder_DoubleClickEvent;

      // This runs before SendCameraToSmartWallSetToolBarItem is shown assigning the field, so the
      // field must already be set here or this throws.
      if (_controllerManager.ApplicationController.VideoWallManager.HasVideoWallAndMonitors)
      {
        _toolBarItemSendCameraToSmartWall.State = Application.Data.ToolbarItem.State.Enabled;
      }

      // The view item is told here whether test forms with invoke buttons may be generated.
      ViewItem.AddScript = IsHtmlViewItemScriptingEnabled();
    }

    public HtmlViewItem ViewItem => (HtmlViewItem)_viewItem;

    private HtmlContentHolderForm UiComponentForm => (HtmlContentHolderForm)_uiComponentForm;

    private bool IsHtmlViewItemScriptingEnabled()
    {
      // The configuration override turns scripting on regardless of the user option.
      if (ClientApplicationConfiguration.HtmlViewItem_ForceAllowScripting)
      {
        return true;
      }

      EnumOption option = (EnumOption)ControllerManager.ApplicationController.OptionManager.GetOption(OptionId.DisableClientUserScripting);
      // The option disables scripting, so scripting is allowed only when it is set to No.
      return (OptionEnabled)option.Value == OptionEnabled.Disabled;
    }

    /// <summary>
    /// Closes this instance.
    /// </summary>
    public override void Close()
    {
      // Handlers are removed before the form is disposed so events do not reach a closed holder.
      ViewItem.PropertyChangedEvent -= viewItem_PropertyChangedEvent;

      UiComponentForm.ClickEvent -= HtmlContentHolder_ClickEvent;
      UiComponentForm.DoubleClickEvent -= HtmlContentHolder_DoubleClickEvent;

      _toolBarItemSendCameraToSmartWall = null;
      UiComponentForm.Dispose();

      base.Close();
    }

    /// <summary>
    /// Prints content holder
    /// </summary>
    public override void Print()
    {
      UiComponentForm.Print();
    }

    /// <summary>
    /// This method gets called by the ExtensionPlugins framework.
    /// </summary>
    public override void ResetContentHolderFocus()
    {
      UiComponentForm.ResetFocus();
    }

    private void HtmlContentHolder_ClickEvent(object sender, EventArgs e)
    {
      FireClickEvent();
    }

    private void HtmlContentHolder_DoubleClickEvent(object sender, EventArgs e)
    {
      FireDoubleClickEvent();
    }

    private void viewItem_PropertyChangedEvent(object sender, EventArgs e)
    {
      UiComponentForm.Reload();
    }

    /// <summary>
    /// Indication if the include button should be enabled
    /// Needs special check from ViewItemTitleBar so that inheritance also work
    /// </summary>
    protected override bool EnableIncludeButton()
    {
      return true;
    }

    #region IToolBarItemSendCameraToSmartWall members

    public void SendCameraToSmartWallSetToolBarItem(ToolBarItemSendCameraToSmartWall toolBarItem)
    {
      _toolBarItemSendCameraToSmartWall = toolBarItem;
    }

    /// <summary>
    /// Requires the toolbar item set by SendCameraToSmartWallSetToolBarItem; a null field here
    /// would throw.
    /// </summary>
    public void SendCameraToSmartWallSubitemsRootShown()
    {
      // The HTML view item type may contain user scripting with references to other object(s). In this regard, we cannot determine which video wall monitor(s) to activate for the selected item(s)
      // Therefore, just send a null camera to ensure all video wall monitors assigned to this user and HTML view item type are activated
      _toolBarItemSendCameraToSmartWall.BuildSubItems(null, ViewItem);
    }

    #endregion IToolBarItemSendCameraToSmartWall members
  }
}
