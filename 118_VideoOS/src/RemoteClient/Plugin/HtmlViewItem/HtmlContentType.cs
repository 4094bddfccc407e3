/*
 * Registers the HTML page content type with the client, supplying its tree icon, label and fixed
 * Id, and creates HtmlViewItem instances through a modal setup window. It also builds the content
 * holder and the properties control for an existing item. GenerateContentHolder keeps the item it
 * was given in _viewItem, and the three Printable properties read that field, so they describe
 * only the most recently built holder and stay false until one is built. For export it offers
 * itself as the sole exporter when the Smart Client Player format is requested, and it contributes
 * a single folder mapping that includes subfolders.
 */
using System;
using System.Collections.Generic;
using System.IO;
using VideoOS.Platform;
using VideoOS.Platform.UI.Controls;
using VideoOS.RemoteClient.Application.Common.Plugin;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Data.ContentTypes;
using VideoOS.RemoteClient.Plugin.HtmlViewItem.resources;
using VideoOS.RemoteClient.Plugin.HtmlViewItem.Views;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Plugin.HtmlViewItem
{
    public class HtmlContentType : ContentTypeBase, IContentTypePlugin, IFileMappingExporter
    {
        /// <summary>
        /// Written only by GenerateContentHolder, so it refers to the last item a holder was built
        /// for; it stays null before the first call.
        /// </summary>
        private ViewItemBase _viewItem;

        static HtmlContentType()
        {
        }

        public override VideoOSIconSourceBase TreeNodeIconSource
        {
            get
            {
                return new VideoOSIconUriSource
                {
                    Uri =
                        new Uri(
                            "pack://application:,,,/VideoOS.RemoteClient.Plugin.HtmlViewItem;component/resources/icn16x16_single_HTMLpage.png"),
                };
            }
        }

        public override Guid Id
        {
            get
            {
                return new Guid("05332BA1-9F08-4fa8-A11B-7AD8AA6186BC");
            }
        }

        public override bool PluginLicenseOk
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// True only when the last item passed to GenerateContentHolder is an HtmlViewItem using
        /// the InternetExplorer engine; PrintableBrowse and PrintableSetup apply the same test.
        /// </summary>
        public override bool PrintableLive
        {
            get
            {
                return (_viewItem != null &&
                        _viewItem is HtmlViewItem && ((HtmlViewItem)_viewItem).RenderingEngine == BrowserRenderingEngine.InternetExplorer);
            }
        }

        public override bool PrintableBrowse
        {
            get
            {
                return (_viewItem != null &&
                        _viewItem is HtmlViewItem && ((HtmlViewItem)_viewItem).RenderingEngine == BrowserRenderingEngine.InternetExplorer);
            }
        }

        public override bool PrintableSetup
        {
            get
            {
                return (_viewItem != null &&
                        _viewItem is HtmlViewItem && ((HtmlViewItem)_viewItem).RenderingEngine == BrowserRenderingEngine.InternetExplorer);
            }
        }

        public override string TreeNodeText
        {
            get
            {
                return Strings.htmlPage;
            }
        }

        public override Type ViewItemType
        {
            get
            {
                return typeof (HtmlViewItem);
            }
        }

        public override ViewItemBase GenerateViewItem()
        {
            return GenerateViewItem(Guid.NewGuid());
        }

        /// <summary>
        /// The setup window's view model writes the chosen URL into the new item when OK or a file
        /// pick closes the window, so the item returned here already carries it.
        /// </summary>
        public override ViewItemBase GenerateViewItem(Guid uniqueIdentifier)
        {
            //Read url from setup dialog
            var htmlViewItem = new HtmlViewItem(uniqueIdentifier);
            var setupDialog = new HtmlViewItemSetupWindow { DataContext = new ViewModels.HtmlViewItemSetupWindowViewModel(htmlViewItem) };
            var dialogResult = setupDialog.ShowDialog();
            // A null return tells the caller that no item was created, which happens when the
            // dialog result is false.
            if (dialogResult == false)
            {
                return null;
            }
            else
            {
                return htmlViewItem;
            }
        }

        public override ContentHolderBase GenerateContentHolder([NotNull] ViewItemBase viewItem, IWorkroom workroom)
        {
            // The item is checked before it is stored, because the Printable properties read the
            // stored reference later.
            viewItem.NullCheck(nameof(viewItem));

            _viewItem = viewItem;
            return new HtmlContentHolder(viewItem, workroom);
        }

        public override ContentPropertiesControlBase GeneratePropertiesControl(ViewItemBase viewItem, IWorkroom workroom)
        {
            // The direct cast throws for any other view item type, so callers must pass an
            // HtmlViewItem.
            return new HtmlPropertiesControl((HtmlViewItem)viewItem, workroom);
        }

        public IList<IExporter> CreateExporters(IExporterSettings settings)
        {
            // Only the Smart Client Player format gets a list, and that list holds just this
            // object; any other format gets null rather than an empty list.
            if (settings.ExportingSmartClientPlayerFormat)
            {
                var exportList = new List<IExporter>();
                exportList.Add(this);
                return exportList;
            }

            return null;
        }

        public bool IncludeInExport
        {
            get
            {
                return true; // HTML is always exported
            }
        }

        /// <summary>
        /// Returns a list holding one folder mapping that has IncludeSubFolders set.
        /// </summary>
        public List<ViewerMapping> GetExportFileMappings(DirectoryInfo sourceBaseDir)
        {
            var ViewerMappingList = new List<ViewerMapping>();

            var folderMapping = new ViewerFolderMapping();
            folderMapping.SourcePath = "";
            folderMapping.DestinationPath = "";
            folderMapping.IncludeSubFolders = true;

            ViewerMappingList.Add(folderMapping);
            return (ViewerMappingList);
        }
    }
}
