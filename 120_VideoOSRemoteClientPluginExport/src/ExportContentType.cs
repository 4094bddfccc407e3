/*
 * Registers the export content type with the client. It supplies view items and content holders
 * for export views, hides its setup item and opts out of printing. It also takes part in export
 * itself. For a Smart Client Player format export, CreateExporters returns a list holding this
 * same instance, so the content type acts as its own exporter; for other formats it returns null.
 * As a file-mapping exporter it returns one folder mapping that includes subfolders.
 */
using System;
using System.Collections.Generic;
using System.IO;
using VideoOS.RemoteClient.Application.Common.Plugin;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Data.ContentTypes;
using VideoOS.Platform.UI.Controls;

namespace VideoOS.RemoteClient.Plugin.Export
{
    public class ExportContentType
            :ContentTypeBase,
             IContentTypePlugin, // <-- gives the ContentType to the system
             IExportPlugin,
             IFileMappingExporter
    {
        public override bool HideSetupItem => true;
        public override bool PrintableLive => false;
        public override bool PrintableBrowse => false;
        public override bool PrintableSetup => false;
        public override bool PluginLicenseOk => true;

        public override VideoOSIconSourceBase TreeNodeIconSource => new VideoOSIconBuiltInSource{Icon = VideoOSIconBuiltInSource.Icons.AddHyperLink};
        public override string TreeNodeText => string.Empty;
        public override Type ViewItemType => typeof(ExportViewItem);
        public override Guid Id => KnownContentTypes.Export;

        public override ContentHolderBase GenerateContentHolder(ViewItemBase viewItem, IWorkroom workroom)
        {
            return new ExportContentHolder(viewItem, workroom);
        }

        public override ContentPropertiesControlBase GeneratePropertiesControl(ViewItemBase viewItem, IWorkroom workroom)
        {
            // No properties control is offered for this content type, so callers receive null.
            return null;
        }

        public override ViewItemBase GenerateViewItem()
        {
            // Each parameterless call gets a new random identifier; the overload below is used
            // when an existing identifier must be kept.
            return GenerateViewItem(Guid.NewGuid());
        }

        public override ViewItemBase GenerateViewItem(Guid uniqueIdentifier)
        {
            return new ExportViewItem(uniqueIdentifier);
        }

        public bool IncludeInExport => true;

        public IList<IExporter> CreateExporters(IExporterSettings settings)
        {
            // The export format flag is the only setting this method inspects.
            if (settings.ExportingSmartClientPlayerFormat)
            {
                var exporters = new List<IExporter>()
                {
                    this
                };
                return exporters;
            }

            return null;
        }

        public List<ViewerMapping> GetExportFileMappings(DirectoryInfo sourceBaseDir)
        {
            var result = new List<ViewerMapping>
            {
                new ViewerFolderMapping
                {
                    SourcePath = "",
                    DestinationPath = "",
                    IncludeSubFolders = true
                }
            };
            return result;
        }
    }
}
