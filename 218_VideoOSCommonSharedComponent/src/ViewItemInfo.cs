using VideoOS.Common.SharedComponent.Data;

namespace VideoOS.Common.SharedComponent
{
    /// <summary>
    /// Information regarding an specific ViewItem plus its SizeAndLocation in a pane
    /// </summary>
    public class ViewItemInfo
	{
        /// <summary>
        /// Both fields stay null until the internal setters are called; the public getters do not
        /// check.
        /// </summary>
        private ViewItemData _viewItem;
        private SizeAndLocation _viewItemsSizeAndLocation;

        /// <summary>
        /// ViewItemData as ViewItemData type
        /// </summary>
        public ViewItemData ViewItemData
        {
            get
            {
                return _viewItem;
            }
        }

        /// <summary>
        /// Size and location of the view item
        /// </summary>
        public SizeAndLocation SizeAndLocation
        {
            get
            {
                return _viewItemsSizeAndLocation;
            }
        }

        /// <summary>
        /// Only code in this assembly can build instances, filling them through the setters below.
        /// </summary>
        internal ViewItemInfo()
        {
            
        }

        internal void SetViewItemData(ViewItemData viewItemData)
        {
            _viewItem = viewItemData;
        }

        internal void SetSizeAndLocation(SizeAndLocation sizeAndLocation)
        {
            _viewItemsSizeAndLocation = sizeAndLocation;
        }
	}
}
