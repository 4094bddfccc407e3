/*
 * Registers the centralized search content type by supplying its identity, print and setup flags,
 * and factories for view items and content holders. The first view item it generates registers a
 * result-control plugin, built on recycling factories, with the shared search control resolver; a
 * static flag keeps that registration to a single time. It also takes part in export: for the
 * Smart Client Player format it returns itself as the exporter and supplies one folder mapping
 * with subfolders included.
 */
#region using

using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Automation;
using VideoOS.Platform;
using VideoOS.Platform.Search;
using VideoOS.Platform.UI.Controls;
using VideoOS.RemoteClient.Application.Common.Plugin;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Data.ContentTypes;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.DRARIVELPlugin;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.DRARIVELPlugin.Results;
using VideoOS.RemoteClient.SharedComponent;
using VideoOS.UI.Common.WPF.Utils.RecyclingFactory;

#endregion using

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch;

/// <summary>
/// This class generates the content holder that visualizes the Centralized Event Search.
/// </summary>
public class CentralizedSearchContentType : ContentTypeBase, IContentTypePlugin, IPlugin, IExportPlugin, IPluginExporter, IFileMappingExporter, IExporter
{
    /// <summary>
    /// Static and shared by every instance, so each created video result control gets a distinct
    /// automation ID: the first is VideoSearchResultUserControl_0, then _1, and so on.
    /// </summary>
    private static int _automationCounter;
    /// <summary>
    /// Set only once registration completes; later calls return at once.
    /// </summary>
    private static bool _searchPluginAdded;

    /// <summary>
    /// Adds the plugins that displays the search result
    /// </summary>
    private static void AddSearchPlugin()
    {
        if (_searchPluginAdded)
        {
            return;
        }

        // The factory creates controls on demand through the lambda; each factory is built with a
        // ten-second time span.
        var videoSearchResultUserControlFactory = new RecyclingFactory<VideoSearchResultUserControl>(() =>
        {
            var videoSearchResultUserControl = new VideoSearchResultUserControl();
            // Post-increment, so the counter is read before it advances.
            AutomationProperties.SetAutomationId(videoSearchResultUserControl, "VideoSearchResultUserControl_" + (_automationCounter++)); // OK, just an auto-generated identifier for object unique id.
            return videoSearchResultUserControl;
        }, TimeSpan.FromSeconds(10));

        var unknownSearchResultUserControlFactory = new RecyclingFactory<UnknownSearchResultUserControl>(() => new UnknownSearchResultUserControl(), TimeSpan.FromSeconds(10));
        // Both factories go into a single plugin registered with the shared resolver instance.
        SearchUserControlResolver.Instance.AddSearchUserControlsPlugin(new ScSearchUserControlPlugin(videoSearchResultUserControlFactory, unknownSearchResultUserControlFactory));
        _searchPluginAdded = true;
    }

    /// <inheritdoc />
    public override Guid Id => KnownContentTypes.CentralizedSearch;

    /// <inheritdoc />
    public override bool PrintableBrowse => false;

    /// <inheritdoc />
    public override bool PrintableLive => false;

    /// <inheritdoc />
    public override bool PrintableSetup => false;

    /// <inheritdoc />
    public override bool PluginLicenseOk => true;

    /// <inheritdoc />
    public override bool HideSetupItem => true;

    /// <inheritdoc />
    public override ContentPropertiesControlBase GeneratePropertiesControl(ViewItemBase viewItem, IWorkroom workroom)
    {
        // This content type has no properties control.
        return null;
    }

    /// <inheritdoc />
    public override ContentHolderBase GenerateContentHolder(ViewItemBase viewItem, IWorkroom workroom)
    {
        // Each call creates a new holder, which builds its own template manager and module.
        return new CentralizedSearchContentHolder(viewItem, workroom);
    }

    /// <inheritdoc />
    public override ViewItemBase GenerateViewItem()
    {
        // Each call gets a new unique identifier.
        return GenerateViewItem(Guid.NewGuid());
    }

    /// <inheritdoc />
    public override ViewItemBase GenerateViewItem(Guid uniqueIdentifier)
    {
        // Registration is done here, so every view item created by either overload makes sure the
        // result plugin exists.
        AddSearchPlugin();

        return new CentralizedSearchViewItem(uniqueIdentifier);
    }

    /// <inheritdoc />
    public override Type ViewItemType => typeof(CentralizedSearchViewItem);

    /// <inheritdoc />
    public override VideoOSIconSourceBase TreeNodeIconSource => new VideoOSIconBuiltInSource { Icon = VideoOSIconBuiltInSource.Icons.MasterLogo };

    /// <inheritdoc />
    public override string TreeNodeText => "";

    /// <inheritdoc />
    public bool IncludeInExport => true;

    /// <inheritdoc />
    public List<ViewerMapping> GetExportFileMappings(DirectoryInfo sourceBaseDir)
    {
        var answer = new List<ViewerMapping>();

        // Both paths are empty and subfolders are included; sourceBaseDir is not used.
        var viewerFolder = new ViewerFolderMapping
        {
            SourcePath = "",
            DestinationPath = "",
            IncludeSubFolders = true
        };

        answer.Add(viewerFolder);
        return answer;
    }

    /// <inheritdoc />
    public IList<IExporter> CreateExporters(IExporterSettings settings)
    {
        // Other export formats get null, meaning no exporter from this type.
        if (settings.ExportingSmartClientPlayerFormat)
        {
            return new List<IExporter> { this };
        }

        return null;
    }
}
