using System;

using System.Drawing;
using VideoOS.Platform.UI.Controls;
using VideoOS.RemoteClient.Application.Common.Plugin;

namespace VideoOS.RemoteClient.Application.Data.ViewLayouts
{
    /// <summary>
    /// Work as layout information when the view exists (but do not show up as a layout)
    /// </summary>
    internal class ViewLayoutRuntimeView : ViewLayoutBase, IInternalViewLayoutPlugin
    {
        /// <summary>
        /// The Id stays Guid.Empty until SetViewLayoutId is called.
        /// </summary>
        private Guid _id = Guid.Empty;
        private string _viewLayoutType;
        private VideoOSIconBitmapSource _iconSource;
        static ViewLayoutRuntimeView()
        {
        }

        protected Rectangle[] _viewLayoutArray;
        internal ViewLayoutRuntimeView()
        {
        }

        /// <summary>
        /// Gets the identification of the layout type
        /// </summary>
        public override Guid Id
        {
            get { return _id; }
        }

        /// <summary>
        /// Get display name.
        /// </summary>
        public override string DisplayName
        {
            // The name is always empty, since this layout is not meant to show up in layout lists.
            get { return ""; }
        }

        /// <summary>
        /// Get the icon source.
        /// </summary>
        public override VideoOSIconBitmapSource IconSource
        {
            get { return _iconSource; }
        }

        /// <summary>
        /// Get size of the ViewLayout.
        /// </summary>
        public override int Size
        {
            // Unlike ViewLayoutArray, Size treats an unset array as zero cells and does not throw.
            get { if (_viewLayoutArray != null) return _viewLayoutArray.Length; return 0; }
        }

        /// <summary>
        /// Get view Layout Array.
        /// </summary>
        public override Rectangle[] ViewLayoutArray
        {
            // This can be null before SetViewLayoutArray is called.
            // GetViewLayoutCellIndexesSortedByDistance would then throw.
            get { return _viewLayoutArray; }
        }

        /// <summary>
        /// Get/set view layout type.
        /// </summary>
        internal string ViewLayoutType
        {
            get { return _viewLayoutType; }
            set { _viewLayoutType = value; }
        }

        internal void SetViewLayoutArray(Rectangle[] viewLayoutArray)
        {
            // The caller's array is stored as it is, so later changes the caller makes to it
            // change this layout too.
            _viewLayoutArray = viewLayoutArray;
        }

        internal void SetViewLayoutIcon(VideoOSIconBitmapSource iconSource)
        {
            _iconSource = iconSource;
        }

        internal void SetViewLayoutId(Guid id)
        {
            _id = id;
        }
    }
}
