using VideoOS.RemoteClient.Application.Common.Plugin;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Data.Configuration;
using System;
using System.Drawing;
using VideoOS.Platform.UI.Controls;
using VideoOS.RemoteClient.Application.Common.Utils;

namespace VideoOS.RemoteClient.Application.Data.ContentTypes
{
    /// <summary>
    /// Base for content-type plugins; each type supplies its view item data, the tile that displays
    /// it and its properties panel.
    /// </summary>
    public abstract class ContentTypeBase : PluginBase
    {
        private VideoOSIconSourceBase _iconSource;
        public ContentTypeBase()
        { }

        /// <summary>
        /// The Edge Retrievable setting defines whether the content type allows playback of remote videos.
        /// It is false by default. The attribute is used for example to reset the playback controls when input signal is unavailable.
        /// </summary>
        public virtual bool EdgeRetrievable
        {
            get { return false; }
        }

        /// <summary>
        /// The PrintableLive setting defines whether the content type allows Print to be performed while in Live view.
        /// </summary>
        public abstract bool PrintableLive { get; }

        /// <summary>
        /// The PrintableBrowse setting defines whether the content type allows print to be performed while in Browse view.
        /// </summary>
        public abstract bool PrintableBrowse { get; }

        /// <summary>
        /// The PrintableSetup setting defines whether the content type allows Print to be performed while in Setup view.
        /// This value is currently not used, and Print is available in Setup view for content types that have been configured like this in the configuration.
        /// </summary>
        public abstract bool PrintableSetup { get; }

        /// <summary>
        /// The HideSetupItem setting defines whether the use for this content type is available in Setup view or not.
        /// It is false by default.
        /// </summary>
        public virtual bool HideSetupItem
        {
            get { return false; }
        }

        /// <summary>
        /// Defines whether a ViewItem of this content type type should be dragged (from e.g. WorkspaceFromConfigSource) or cloned (from e.g. CameraItemsInConfigSource) when being placed in the WorkspaceToConfigSource.
        /// Overridden as false for SmartWallContentType and optionally in PanoramicContentType if the panoramic video is to be set up as 360 degree non-interactive camera.
        /// Defined as true by default for ContentHolderBase via using ContentTypeBase.
        /// </summary>
        public virtual bool DragToSmartWall
	    {
            get { return true; }
	    }

        /// <summary>
        /// Defines the text that shall appear in the Views Setup tree at left in Setup View or in Edit View Form.
        /// </summary>
        public abstract string TreeNodeText { get; }

        [Obsolete("This property is deprecated. Windows Forms is no longer supported. Use TreeNodeIconSource instead.")]
        public virtual Image TreeNodeImage { get; }

        /// <summary>
        /// Defines the image that shall optionally appear in the Views Setup tree at left in Setup View or in Edit View Form, defined as a <see cref="VideoOSIconSourceBase"/>.
        /// By default this function converts the TreeNodeImage (<see cref="Image"/>) to a <see cref="VideoOSIconSourceBase"/>.
        /// </summary>
        public virtual VideoOSIconSourceBase TreeNodeIconSource
        {
            get
            {
                // A value set by a derived class wins; otherwise the obsolete TreeNodeImage is
                // converted on every read.
                return _iconSource ?? ImageToSourceBaseConverter.ConvertImageToIconSourceBase(TreeNodeImage);
            }
            protected set
            {
                _iconSource = value;
            }
        }

        /// <summary>
        /// The ViewItemType defines the concrete data type for the data structure used in the configuration to describe a specific ViewItem (remote camera) in the derived ContentType.
        /// </summary>
        public abstract Type ViewItemType { get; }

        /// <summary>
        /// This function is called after all IoC classes are created and configured, and is a means to perform post configuration processing. E.g. used for deferred initialization.
        /// </summary>
        public virtual void Init()
        { }

        /// <summary>
        /// Returns the derived ViewItem (data) to get the content type specific values from the Remote Client configuration.
        /// </summary>
        /// <returns>Typically «new DerivedViewItem(this);» This will set the ViewItemType correctly.</returns>
        public abstract ViewItemBase GenerateViewItem();

        /// <summary>
        /// Returns the derived ViewItem (data) to get the content type specific values from the Remote Client configuration.
        /// <param name="uniqueIdentifier">The unique identifier of the individual ViewItem.</param>
        /// </summary>
        /// <returns>Typically «new DerivedViewItem(this, uniqueIdentifier);» This will set the ViewItemType correctly.</returns>
        public abstract ViewItemBase GenerateViewItem(Guid uniqueIdentifier);

        /// <summary>
        /// Generates the ContentHolder type to display the content type specific content on the Workroom. Usually the live or playback Video on a Camera item.
        /// </summary>
        /// <param name="viewItem">The camera item containing the Camera reference</param>
        /// <param name="workroom">The Workroom calling this function.</param>
        /// <returns>Returns the Video displayer.</returns>
        public abstract ContentHolderBase GenerateContentHolder(ViewItemBase viewItem, IWorkroom workroom);

        /// <summary>
        /// This function is used to create the Properties display for an item of this content type.
        /// </summary>
        /// <param name="viewItem">The content type specific ViewItem to use to update the Properties display.</param>
        /// <param name="workroom">The Workroom that the properties panel is to be dislayed for.</param>
        /// <returns>The concrete and content type specific Properties panel to display in the Properties Content</returns>
        public abstract ContentPropertiesControlBase GeneratePropertiesControl(ViewItemBase viewItem, IWorkroom workroom);

        /// <summary>
        /// This function is used by <see cref="VideoOS.RemoteClient.Application.Business.MultiCastSetup"/> to create the camera views for the views 1, 4, 9 and 16 per default
        /// only for the ContentHolderSpots that has a ViewItem.
        /// </summary>
        /// <param name="viewId">The viewId for the view.</param>
        /// <param name="positionInGrid">The position in the grid.</param>
        public virtual ViewItemBase GenerateViewItem(Guid viewId, int positionInGrid)
        {
            return GenerateViewItem();
        }

        /// <summary>
        /// Double dispatch: derived types can override so the visitor receives their concrete type.
        /// </summary>
        public virtual object AcceptVisitor(IContentTypeVisitor visitor)
        {
            return visitor.Visit(this);
        }
    }
}
