namespace VideoOS.Event.PlatformPlugin.Client.AlarmPreView {
  using System;
  using VideoOS.Platform.Client;
  using System.Drawing;
  using VideoOS.Event.PlatformPlugin.Resources.Strings;

  /// <summary>
  /// Creates AlarmPreView and handles the plugin requests.
  /// </summary>
  public class AlarmPreViewItemPlugin : ViewItemPlugin {
    /// <summary>
    /// Parameterless constructor so the client platform can create the plugin itself.
    /// </summary>
    public AlarmPreViewItemPlugin() { }

    /// <summary>
    /// Holds the Msip Plugin Guid.
    /// </summary>
    /// <value>
    /// Returns Guid.This Guid is common to Setup and Runtime plugins
    /// </value>
    public override Guid Id {
      // Must match the id registered in AlarmPluginDefinition; a different id makes the client
      // treat this as a separate plugin.
      get { return AlarmPluginDefinition.AlarmPreviewItemPluginId; }
    }

    /// <summary>
    /// Gets the Icon for the pane when user selects new Msip.
    /// </summary>
    /// <value>
    /// Returns Msip icon.
    /// </value>
    public override Image Icon {
      get { return AlarmPluginDefinition._treeNodeImagePreview; }
    }

    /// <summary>
    /// Gets the Name for the pane when user selects new Msip.
    /// </summary>
    /// <value>
    /// Returns Msip Name.
    /// </value>
    public override string Name {
      get { return StringResources.AlarmPreViewPluginName; }
    }

    /// <summary>
    /// Used to initiate any requirements.
    /// </summary>
    public override void Init() {
    }

    /// <summary>
    /// Used to close any requirements.
    /// </summary>
    public override void Close() {
    }

    /// <summary>
    /// Generated View Item Manager for the plugin.
    /// </summary>
    /// <returns>View Item Manager for the plugin.</returns>
    public override ViewItemManager GenerateViewItemManager() {
      // A new manager is returned on every call, so each preview pane gets its own state.
      return new AlarmPreViewItemManager();
    }
  }
}
