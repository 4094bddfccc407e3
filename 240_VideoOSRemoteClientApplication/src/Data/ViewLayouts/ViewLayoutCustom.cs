using System;
using System.Collections.Generic;
using VideoOS.RemoteClient.Data.ViewLayout;
using System.Drawing;
using System.Windows.Media.Imaging;
using VideoOS.Platform.UI.Controls;
using VideoOS.RemoteClient.Application.Common.Plugin;


namespace VideoOS.RemoteClient.Application.Data.ViewLayouts
{
    /// <summary>
    /// Custom View Layout created from client triplex
    /// </summary>
    public class ViewLayoutCustom : ViewLayoutBase, IInternalViewLayoutPlugin
    {

        /// <summary>
        /// The Id of this view layout group (user defined)
        /// </summary>
        protected Guid _viewLayoutGroupId;
        /// <summary>
        /// The Id of this custom view layout (user defined)
        /// </summary>
        protected Guid _customId;

        /// <summary>
        /// TheViewLayoutArray of this custom view layout
        /// </summary>
        protected Rectangle[] _viewLayoutArray;
        /// <summary>
        /// Display name of view layout
        /// </summary>
        protected string _displayName = "";

        /// <summary>
        /// The IconSource of this view layout
        /// </summary>
        protected VideoOSIconBitmapSource _viewLayoutIconSource;

        /// <summary>
        /// ViewLayoutCustom.
        /// </summary>
        public ViewLayoutCustom() { }

        /// <summary>
        /// Set ViewLayout Properties
        /// </summary>
        /// <param name="viewLayoutData"></param>
        public override void SetLayoutProperties(ViewLayoutData viewLayoutData)
        {
            // The cell array keeps the order and the coordinates of the stored view items.
            // Position and Size are copied without scaling.
            _viewLayoutArray = CreateRectangle(viewLayoutData.Layout.ViewItems);
            _displayName = viewLayoutData.Name;
            _viewLayoutIconSource = new VideoOSIconBitmapSource();
            _viewLayoutIconSource.BitmapSource = viewLayoutData.Layout.Icon;
            // Group and Layout must not be null. Otherwise this throws and leaves the earlier
            // fields already assigned.
            _viewLayoutGroupId = viewLayoutData.Group.Id;
            _customId = viewLayoutData.Layout.Id;
        }

        /// <summary>
        /// Set the identification of the view layout
        /// </summary>
        public override Guid Id
        {
            // Every custom layout returns the same fixed Id. The per-layout identity is carried by
            // CustomId instead.
            get { return new Guid("140F17DC-33A2-490b-867B-79C1950D1F0F"); }
        }

        /// <summary>
        /// The name of the view layout
        /// </summary>
        public override string DisplayName
        {
            get { return this._displayName; }
        }

        /// <summary>
        /// Set the icon of the view layout
        /// </summary>
        public override VideoOSIconBitmapSource IconSource
        {
            get { return _viewLayoutIconSource; }
        }

        /// <summary>
        /// Get count number of Rectangle[]
        /// </summary>
        public override int Size
        {
            // This throws NullReferenceException until SetLayoutProperties has assigned the array.
            get { return _viewLayoutArray.Length; }
        }

        /// <summary>
        /// Get array of Rectangle[]
        /// </summary>
        public override Rectangle[] ViewLayoutArray
        {
            get { return _viewLayoutArray; }
        }

        /// <summary>
        /// View Layout Group
        /// </summary>
        public override Guid ViewLayoutGroupId
        {
            // There is no setter here. Only SetLayoutProperties can change the group for this
            // class.
            get { return _viewLayoutGroupId; }
        }

        /// <summary>
        /// Get ID.
        /// </summary>
        public override Guid CustomId
        {
            get { return _customId; }
        }

        /// <summary>
        /// Each view item becomes one cell, in the same order. An empty list gives a layout with
        /// zero cells.
        /// </summary>
        private Rectangle[] CreateRectangle(List<ViewItem> viewItems)
        {
            Rectangle[] rectangleArray = new Rectangle[viewItems.Count];

            for (int i = 0; i < viewItems.Count; i++)
            {
                rectangleArray[i] = new Rectangle(viewItems[i].Position.X,
                                                  viewItems[i].Position.Y,
                                                  viewItems[i].Size.Width,
                                                  viewItems[i].Size.Height);
            }
            return rectangleArray;
        }
    }
}
