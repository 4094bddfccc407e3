using System;
using System.Drawing;
using VideoOS.Platform;
using VideoOS.Platform.Admin;

namespace VideoOS.Administration.Controls
{
    /// <summary>
    /// This class is used to hold additional information for each TreeNode in the tree presenting installed plugins
    /// </summary>
    public class PlatformAddInTag : IconInfo, IInfoTreeToolTip
    {
        /// <summary>
        /// Tag for the TreeNode
        /// </summary>
        /// <param name="itemNode">Returned intern from the SDK (ManagementServer) representing the child</param>
        /// <param name="item">Item tag, only for the Details page where Objectnode is null</param>
        /// <param name="details">True when this is a Details type page</param>
        /// <param name="canAdd">True when child items can be added to this page</param>
        /// <param name="icon">Icon to show in the Tree</param>
        /// <param name="state">Operational state</param>
        public PlatformAddInTag(ItemNode itemNode, Item item, bool details, bool canAdd, Image icon, OperationalState state)
        {
            ItemNode = itemNode;
            Item = item;
            Details = details;
            CanAdd = canAdd;
            // NeedNodes always starts false here; something else sets it when the node must ask
            // for its children.
            NeedNodes = false;
            Icon = icon;

            // SetState only ever sets flags to true, so calling it once from the constructor is
            // what makes the state match the given OperationalState.
            SetState(state);
        }

        /// <summary>
        /// Tag for the TreeNode
        /// </summary>
        /// <param name="itemNode">Returned intern from the SDK (ManagementServer) representing the child</param>
        /// <param name="item">Item tag, only for the Details page where Objectnode is null</param>
        /// <param name="childKind">Which kind of child items the node holds</param>
        /// <param name="canAdd">True when child items can be added to this page</param>
        /// <param name="icon">Icon to show in the Tree</param>
        /// <param name="state">Operational state</param>
        public PlatformAddInTag(ItemNode itemNode, Item item, Guid childKind, bool canAdd, Image icon, OperationalState state)
        {
            ItemNode = itemNode;
            Item = item;
            // Details is left false by this constructor, so a node built with a child kind is
            // never treated as a Details page.
            ChildKind = childKind;
            CanAdd = canAdd;
            NeedNodes = false;
            Icon = icon;

            SetState(state);
        }

        /// <summary>
        /// Returned intern from the SDK (ManagementServer) representing the child
        /// </summary>
        public ItemNode ItemNode { get; set; }

        /// <summary>
        /// Item tag, only for the Details page where ObjectNode is null
        /// </summary>
        public Item Item { get; set; }

        /// <summary>
        /// True when this is a Details type page
        /// </summary>
        public bool Details { get; set; }

        /// <summary>
        /// True when child items can be added to this page
        /// </summary>
        public bool CanAdd { get; set; }

        /// <summary>
        /// Tag for nodes that should have children nodes because they contain child items that may not be instantiated.
        /// </summary>
        public Guid ChildKind { get; set; }

        /// <summary>
        /// Node is asking for children
        /// </summary>
        public bool NeedNodes { get; set; }

        /// <summary>
        /// Icon to show in the Tree
        /// </summary>
        public Image Icon { get; private set; }

        /// <summary>
        /// Text to show when error icon is seen.
        /// </summary>
        public string ErrorText { get; set; }

        /// <summary>
        /// Running
        /// </summary>
        public bool Active { get; set; }

        /// <summary>
        /// Disabled
        /// </summary>
        public bool Disabled { get; set; }

        /// <summary>
        /// This item has problems
        /// </summary>
        public bool Error { get; set; }

        /// <summary>
        /// Active Overlay (shown in bottom corner)
        /// </summary>
        public static Bitmap ActiveOverlay { get; set; }

        /// <summary>
        /// Renders the icon with the overlay for the current state
        /// </summary>
        /// <param name="e"></param>
        /// <returns></returns>
        public override Bitmap RenderIcon(EventArgs e)
        {
            // The event arguments are ignored; the tree always gets the icon with its state
            // overlay.
            return RenderIcon(true);
        }

        /// <summary>
        /// Create and overlay icon
        /// </summary>
        /// <param name="showOverlay">Show the overlay icon</param>
        /// <returns></returns>
        public Bitmap RenderIcon(bool showOverlay)
        {
            // Work on a copy so the shared Icon image is never drawn over or disposed here.
            var icon = new Bitmap(Icon);
            if (showOverlay)
            {
                // Disabled is checked first so a disabled item shows the disabled overlay even
                // when it is also running or in error; only one overlay is ever drawn.
                if (Disabled) // to override active icon
                {
                    Bitmap overlayIcon = Overlay(icon, IconInfo.DisabledOverlay);
                    // Overlay returns a new bitmap, so the intermediate copy is disposed to avoid
                    // leaking GDI handles.
                    icon.Dispose();
                    icon = overlayIcon;
                }
                else if (Error)
                {
                    Bitmap overlayIcon = Overlay(icon, IconInfo.ErrorOverlay);
                    icon.Dispose();
                    icon = overlayIcon;
                }
                else if (Active)
                {
                    // ActiveOverlay is a static that callers must set before rendering a running
                    // item.
                    Bitmap overlayIcon = Overlay(icon, ActiveOverlay);
                    icon.Dispose();
                    icon = overlayIcon;
                }
            }
            // The caller owns the returned bitmap and must dispose it.
            return icon;
        }

        private void SetState(OperationalState state)
        {
            switch (state)
            {
                // An unknown state is shown the same as an error, so items whose state cannot be
                // read get the error overlay.
                case OperationalState.None:
                    Error = true;
                    break;
                case OperationalState.Disabled:
                    Disabled = true;
                    break;
                case OperationalState.Error:
                    Error = true;
                    break;
                case OperationalState.OkActive:
                    Active = true;
                    break;
                // Any other state leaves all three flags false, so no overlay is drawn.
                default:
                    break;
            }
        }

        /// <summary>
        /// Property used for tool tip in main administration window
        /// </summary>
        public string ToolTip
        {
            get
            {
                // Returns an empty string rather than null when there is no error text, so callers
                // can use the result directly.
                if (!string.IsNullOrEmpty(ErrorText))
                {
                    return ErrorText;
                }

                return "";
            }
        }
    }
}
