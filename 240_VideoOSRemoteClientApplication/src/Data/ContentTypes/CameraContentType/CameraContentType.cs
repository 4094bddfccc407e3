/*
 * Describes the camera kind of view content. It reports fixed capabilities: printable in live and
 * browse but not in setup, edge retrievable, licensed, and included in export. It creates
 * CameraViewItem instances and their CameraContentHolder, and it dispatches to a visitor. The
 * parameterless GenerateViewItem passes a new Guid to the Guid overload, so each item built that
 * way gets its own identity. GeneratePropertiesControl returns null, so callers get no properties
 * control for this type.
 */
using System;
using VideoOS.Platform.UI.Controls;
using VideoOS.RemoteClient.Application.Common.Analytics;
using VideoOS.RemoteClient.Application.Common.Plugin;
using VideoOS.RemoteClient.Application.Controllers.PlaybackController;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Data.Export;

namespace VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType
{

    public class CameraContentType : ContentTypeBase, IPluginExporter
    {
        public CameraContentType()
        {
        }

        /// <summary>
        /// Parsed from the same fixed string on every read, so every instance of this content type
        /// reports the same identity.
        /// </summary>
        public override Guid Id { get { return new Guid("CE8EB517-C0CB-45e9-80B3-5ADAB41EB9A5"); } }

        public override bool PluginLicenseOk { get { return true; } }

        public override bool PrintableLive { get { return true; } }
        public override bool PrintableBrowse { get { return true; } }
        public override bool PrintableSetup { get { return false; } }
        public override bool EdgeRetrievable { get { return true; } }
        public override VideoOSIconSourceBase TreeNodeIconSource { get { return new VideoOSIconUriSource { Uri = new Uri("pack://application:,,,/VideoOS.RemoteClient.Application;component/Data/ContentTypes/CameraContentType/resources/icn16x16_single_camera.png") }; } }
        public override string TreeNodeText { get { return ""; } }
        /// <summary>
        /// Must match the item type that GenerateViewItem builds.
        /// </summary>
        public override Type ViewItemType { get { return typeof(CameraViewItem); } }

        public override ViewItemBase GenerateViewItem()
        {
            return GenerateViewItem(Guid.NewGuid());
        }

        public override ViewItemBase GenerateViewItem(Guid uniqueIdentifier)
        {
            return new CameraViewItem(uniqueIdentifier);
        }

        public override ContentHolderBase GenerateContentHolder(ViewItemBase viewItem, VideoOS.RemoteClient.Application.Controllers.Workroom.IWorkroom workroom)
        {
            return new CameraContentHolder(viewItem, workroom);
        }

        public override ContentPropertiesControlBase GeneratePropertiesControl(ViewItemBase viewItem, VideoOS.RemoteClient.Application.Controllers.Workroom.IWorkroom workroom)
        {
            return null;  // CameraContentType doesn't have any special Properties
        }

        public override object AcceptVisitor(IContentTypeVisitor visitor)
        {
            // Double dispatch: the visitor's overload for CameraContentType is chosen at compile
            // time, and its result is passed back unchanged.
            return visitor.Visit(this);
        }

        /// <summary>
        /// Part of IPluginExporter; fixed to true for this content type.
        /// </summary>
        public bool IncludeInExport
        {
            get { return true; }
        }
    }
}
