using System;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Data.ContentTypes.AudioContentType.resources;

namespace VideoOS.RemoteClient.Application.Data.ContentTypes.AudioContentType {
    /// <summary>
    /// IContentType implementation for displaying audio with the possibility to select microphones and speakers.
    /// </summary>
    public class AudioContentType : ContentTypeBase, Common.Plugin.IPluginExporter {
        /// <summary>
        /// ID for content type, for plugins it must be unique.
        /// Do not change!
        /// </summary>
        public override Guid Id => new Guid("9E829FE6-3AD6-4ECC-A4BD-2B1438DD092C");
        /// <summary>
        /// The license is reported as valid only when the application runs offline.
        /// </summary>
        public override bool PluginLicenseOk => Application.ControllerManager.ApplicationController.IsOffline;
        /// <summary>
        /// Can be printed
        /// </summary>
        public override bool PrintableLive => false;

        /// <summary>
        /// Can be printed
        /// </summary>
        public override bool PrintableBrowse => false;

        /// <summary>
        /// Can be printed
        /// </summary>
        public override bool PrintableSetup => false;

        /// <summary>
        /// Icon used in the dockpanel tree
        /// </summary>
        public override Platform.UI.Controls.VideoOSIconSourceBase TreeNodeIconSource { get { return new Platform.UI.Controls.VideoOSIconUriSource() { Uri = new Uri("pack://application:,,,/VideoOS.RemoteClient.Application;component/Data/ContentTypes/AudioContentType/resources/Image 16 n p.png") }; } }

        /// <summary>
        /// Text shown in the dockpanel tree
        /// </summary>
        public override string TreeNodeText => Strings.SystemControlTreeNodeText;

        /// <summary>
        /// Type of viewitem specific to this content type
        /// </summary>
        public override Type ViewItemType { get { return typeof(AudioViewItem); } }

        /// <summary>
        /// Creates a new viewitem specific to this content type, called when creating new views
        /// </summary>
        /// <returns>ViewItemBase instance</returns>
        public override ViewItemBase GenerateViewItem() {
            // A new item gets a fresh Guid; deserialization uses the overload with the stored id.
            return GenerateViewItem(Guid.NewGuid());
        }

        /// <summary>
        /// Creates a new viewitem specific to this content type, called when deserializing views from configuration files
        /// </summary>
        /// <param name="uniqueIdentifier">Unique identifier for this viewitem</param>
        /// <returns>ViewItemBase instance</returns>
        public override ViewItemBase GenerateViewItem(Guid uniqueIdentifier) {
            // The device stays Guid.Empty with type Undefined until DeviceId and DeviceType are
            // set.
            AudioViewItem viewItem = new AudioViewItem(uniqueIdentifier);
            return viewItem;
        }

        /// <summary>
        /// Creates a new content holder specific to this content type
        /// </summary>
        /// <param name="viewItem">ViewItemBase shown in this content holder</param>
        /// <param name="workroom">Workroom this content holder will be placed in</param>
        /// <returns>ContentHolderBase instance</returns>
        public override ContentHolderBase GenerateContentHolder(ViewItemBase viewItem, IWorkroom workroom) {
            // The view item must be an AudioViewItem, because the holder constructor casts it.
            return new AudioContentHolder(viewItem, workroom);
        }

        /// <summary>
        /// Creates a new browse properties control specific to this content type
        /// </summary>
        /// <param name="viewItem">ViewItemBase these properties are related to</param>
        /// <param name="workroom">Workroom these properties are shown in</param>
        /// <returns>ContentPropertiesControlBase instance</returns>
        public override ContentPropertiesControlBase GeneratePropertiesControl(ViewItemBase viewItem, IWorkroom workroom) {
            // Null means this content type has no properties control.
            return null;
        }

        /// <summary>
        /// Enables this contenttype to interact with an external IContentTypeVisitor 
        /// </summary>
        /// <param name="visitor">IContentTypeVisitor instance</param>
        /// <returns>Result from IContentTypeVisitor</returns>
        public override object AcceptVisitor(IContentTypeVisitor visitor) {
            // Double dispatch: the visitor picks its overload for AudioContentType.
            return visitor.Visit(this);
        }

        /// <summary>
        /// Include audio in a export
        /// </summary>
        public bool IncludeInExport => true;
    }
}
