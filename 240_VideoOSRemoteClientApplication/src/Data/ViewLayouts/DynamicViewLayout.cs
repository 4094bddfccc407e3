using System;
using System.Drawing;
using System.Globalization;

using VideoOS.RemoteClient.Application.Data.ViewLayouts.resources;

namespace VideoOS.RemoteClient.Application.Data.ViewLayouts
{
    /// <summary>
    /// Create a dynamic view layout for a given number of view items.
    /// </summary>
    public class DynamicViewLayout:ViewLayoutBase
    {
        /// <summary>
        /// Number of view items the layout was requested for; it is kept even when no matching
        /// layout is found.
        /// </summary>
        private readonly int _viewItemCount;
        /// <summary>
        /// Layout chosen for the requested count. It may be null, and every getter below then falls
        /// back to null or zero instead of throwing.
        /// </summary>
        private ViewLayoutBase _viewLayout;
        private readonly Guid _id;

        /// <summary>
        /// Initializes a new instance of the <see cref="DynamicViewLayout"/> class.
        /// </summary>
        /// <param name="viewItemCount">The view item count.</param>
        public DynamicViewLayout(int viewItemCount)
        {
            // A new identifier is made for each instance, so two dynamic layouts never share an
            // Id, even when they are built for the same count.
            _id = Guid.NewGuid();

            _viewItemCount = viewItemCount;
            // The wrapped layout is picked once, here, from the available layouts. Later changes
            // to the available set do not affect this instance.
            _viewLayout = ViewLayoutsManager.GetAvailableViewLayout(viewItemCount);
        }

        /// <summary>
        /// Identifier for the layout. On XML files, the guid is GUID in AttributeId.
        /// </summary>
        /// <value></value>
        public override Guid Id
        {
            get
            {
                return _id;
            }
        }

        /// <summary>
        /// Displays the name of the layout
        /// </summary>
        /// <value></value>
        public override string DisplayName
        {
            get
            {
                // With no matching layout there is no name to wrap, so callers must handle a null
                // display name.
                if (_viewLayout == null)
                    return null;
                // The wrapped layout's name is inserted into the localized format string; the
                // format must contain a {0} placeholder.
                return string.Format(CultureInfo.InvariantCulture, ViewLayouts.resources.Strings.DynamicViewLayoutName, _viewLayout.DisplayName);
            }
        }

        /// <summary>
        /// For the layout size.
        /// </summary>
        /// <value></value>
        public override int Size
        {
            get
            {
                // Reports zero tiles when no layout matched the requested count.
                if (_viewLayout == null)
                    return 0;
                return _viewLayout.Size;
            }
        }

        /// <summary>
        /// All different layout positions as array.
        /// </summary>
        /// <value></value>
        public override Rectangle[] ViewLayoutArray
        {
            get
            {
                // Callers get null rather than an empty array when no layout matched.
                if (_viewLayout == null)
                    return null;
                // The wrapped layout's own array is returned, so writes to its elements change
                // that layout's positions.
                return _viewLayout.ViewLayoutArray;
            }
        }
    }
}
