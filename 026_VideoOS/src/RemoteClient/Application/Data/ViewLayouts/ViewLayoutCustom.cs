/*
 * Holds a layout defined by server data rather than a fixed grid: SetLayoutProperties copies the
 * name, icon, group Id and per-layout Id from a ViewLayoutData and turns its view items into cell
 * rectangles. Until that call the array and icon are null and the name is empty, so it must run
 * before Size or ViewLayoutArray are read.
 */
using System.Drawing;
using System.Resources;

namespace VideoOS.RemoteClient.Application.Data.ViewLayouts
{
    public class ViewLayoutCustom : ViewLayoutBase
    {
        protected System.Guid _viewLayoutGroupId;
        protected System.Guid _customId;

        protected ResourceManager _stringResourceManager;

        protected string _displayName = "";

        protected Rectangle[] _viewLayoutArray;
        protected Image _viewLayoutIcon;

        public ViewLayoutCustom()
        {
        }

        public override void SetLayoutProperties(VideoOS.RemoteClient.Data.ViewLayout.ViewLayoutData viewLayoutData)
        {
            // Cell rectangles follow the order of Layout.ViewItems, so cell index n is view item
            // n.
            _viewLayoutArray = CreateRectangle(viewLayoutData.Layout.ViewItems);
            _displayName = viewLayoutData.Name;
            _viewLayoutIcon = viewLayoutData.Layout.Icon;
            _viewLayoutGroupId = viewLayoutData.Group.Id;
            _customId = viewLayoutData.Layout.Id;
        }

        /// <summary>
        /// Every custom layout reports this one fixed Id; individual layouts are told apart by
        /// CustomId, which ViewLayoutsManager.TryGetViewLayout matches against.
        /// </summary>
        public override System.Guid Id
        {
            get
            {
                return new System.Guid("{140F17DC-33A2-490b-867B-79C1950D1F0F}");
            }
        }

        public override string DisplayName
        {
            get
            {
                return _displayName;
            }
        }

        public override Image Icon
        {
            get
            {
                return _viewLayoutIcon;
            }
        }

        public override int Size
        {
            get
            {
                return _viewLayoutArray.Length;
            }
        }

        public override Rectangle[] ViewLayoutArray
        {
            get
            {
                return _viewLayoutArray;
            }
        }

        /// <summary>
        /// Only the getter is overridden, so the group comes solely from SetLayoutProperties; the
        /// inherited setter writes the base field, which this getter never reads.
        /// </summary>
        public override System.Guid ViewLayoutGroupId
        {
            get
            {
                return _viewLayoutGroupId;
            }
        }

        public override System.Guid CustomId
        {
            get
            {
                return _customId;
            }
        }

        /// <summary>
        /// Copies each item's position and size into a Rectangle unchanged; an empty list gives an
        /// empty array and Size 0.
        /// </summary>
        private static Rectangle[] CreateRectangle(System.Collections.Generic.List<VideoOS.RemoteClient.Data.ViewLayout.ViewItem> viewItems)
        {
            Rectangle[] rectangle = new Rectangle[viewItems.Count];

            for (int index = 0; index < viewItems.Count; index++)
            {
                rectangle[index] = new Rectangle(viewItems[index].Position.X, viewItems[index].Position.Y, viewItems[index].Size.Width, viewItems[index].Size.Height);
            }
            return rectangle;
        }
    }
}
