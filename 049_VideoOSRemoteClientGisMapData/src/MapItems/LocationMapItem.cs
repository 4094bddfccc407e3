/*
 * Represents a named map location that has a zoom scale and a color. It can be saved, moved,
 * renamed and set as the home location in the model settings. Scale and Color are persisted and
 * mark the item dirty on change, while the preview color and its visibility flag are view state
 * only and are never saved. The public constructors build SetAsHomeCommand, which reads and writes
 * the settings' home location id through the layer's model. The static placeholder is built
 * without a layer and without that command.
 */
using VideoOS.RemoteClient.GisMapData.Common;
using VideoOS.RemoteClient.GisMapData.Interfaces;
using System;
using VideoOS.GisMapSharedData.DataContracts.Attributes;
using VideoOS.GisMapSharedData.DataContracts.Item;
using VideoOS.UI.Common.WPF;
using VideoOS.RemoteClient.UI.Common.WPF.Properties.Annotations;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.GisMapData.MapItems
{
    [Datagram(typeof(LocationMapItemData))]
    public class LocationMapItem : NavigationMapItem, IDeletableMapItem
    {
        /// <summary>
        /// Used in EditWindows when the model is either null or doesn't have a selected item
        /// </summary>
        public static LocationMapItem NotAnObject = new LocationMapItem("Not a location", 0, new MapPoint());
        
        
        private string _color;
        private string _previewColor;
        private bool _showPreviewColor;
        /// <summary>
        /// The default zoom scale, used until a constructor or Load assigns one; ZoomScale reports
        /// this value.
        /// </summary>
        private double _scale = 2000;
        
        
        public LocationMapItem([NotNull] IMapLayer hostLayer, MapItemConstructorActions constructorAction) : base(hostLayer, constructorAction)
        {
            // The protected constructor leaves SetAsHomeCommand null.
            InitializeCommands();
        }

        public LocationMapItem([NotNull] IMapLayer hostLayer, string name, double scale,
            MapPoint worldLocation, string color = "#FFFF5611") 
            : base(hostLayer, worldLocation, Guid.Empty)
        {
            
            // Scale goes through its setter, so any scale other than the 2000 default marks the
            // new item dirty, while name and color are written directly to their fields.
            Scale = scale;
            _name = name;
            _color = color;
            InitializeCommands();
        }

        /// <summary>
        /// Builds an item with no layer and no model for NotAnObject. SetAsHomeCommand stays null,
        /// and IsHomeLocation can't be read because it goes through Layer.
        /// </summary>
        protected LocationMapItem(string name, double scale, MapPoint worldLocation)
            : base(null, null, worldLocation)
        {
            Scale = scale;
            _name = name;
            // The same default color string as the public constructor's optional parameter.
            _color = "#FFFF5611";
        }

        public override string ToString()
        {
            return Name;
        }

        [Datafield]
        public double Scale
        {
            get { return _scale; }
            set { IsDirty |= SetProperty(ref _scale, value); }
        }

        [Datafield]
        public string Color
        {
            get { return _color; }
            set
            {
                // Dirty only when the value changes; PreviewColor below holds the palette choice
                // until it is applied here.
                IsDirty |= SetProperty(ref _color, value);
            }
        }

        /// <summary>
        /// Saves the color selected in the palette, so it can be reverted to on cancel
        /// </summary>
        public string PreviewColor
        {
            get { return _previewColor; }
            // Does not touch IsDirty, so preview edits never count as a change, and they are not
            // part of the datagram.
            set { SetProperty(ref _previewColor, value); }   
        }

        /// <summary>
        /// Determines if the over-painted rectangle with the sample color should be drawn
        /// </summary>
        public bool ShowPreviewColor
        {
            get { return _showPreviewColor; }
            set { SetProperty(ref _showPreviewColor, value); }
        }

        // This method must be overridden in all descendants so they can initialize the item's private fields.
        public override bool BeginEdit(MapItemEditContext context)
        {
            // Move, Resize and name edits turn on edit mode and return true. Properties and
            // Details return false. Unknown contexts throw.
            switch (context)
            {
                case MapItemEditContext.Move:
                case MapItemEditContext.Resize:
                case MapItemEditContext.NameAndDescription:
                    return IsEditMode = true;

                case MapItemEditContext.Properties:
                case MapItemEditContext.Details:
                    break;

                default:
                    throw new ArgumentOutOfRangeException("context", context, null);
            }

            return false;
        }

        public override void EndEdit()
        {
            IsEditMode = false;
        }

        public override bool Load([NotNull] object datagram, UIContext context)
        {
            datagram.NullCheck();
            // Base Load rejects any datagram that isn't map item data before the cast below runs.
            var result = base.Load(datagram, context);
            var locationItemData = (LocationMapItemData)datagram;
            Scale = locationItemData.Scale;
            Color = locationItemData.Color;
            
            // Scale and Color were assigned through their setters, which can set the flag, so it
            // is cleared after loading.
            IsDirty = false;
            return result;
        }

        public override object Save(UIContext context)
        {
            var locationItemData = (LocationMapItemData)base.Save(context);
            locationItemData.Scale = Scale;
            locationItemData.Color = Color;
            return locationItemData;
        }

        /// <summary>
        /// Reports the stored scale so that navigating to this location uses it as the zoom.
        /// </summary>
        public override double? ZoomScale => Scale;

        public DelegateCommand SetAsHomeCommand { get; private set; }
        private void InitializeCommands()
        {
            // CanSetAsHome is the command's can-execute check, so the command is disabled for the
            // location that is already home.
            SetAsHomeCommand = new DelegateCommand(SetAsHome, CanSetAsHome);
        }

        public bool IsHomeLocation => Layer.Model.Settings.HomeLocationId == Id;

        private bool CanSetAsHome(object o)
        {
            return !IsHomeLocation;
        }

        private void SetAsHome(object obj)
        {
            // Writing the id makes IsHomeLocation true for this item and false for the previous
            // home location.
            Layer.Model.Settings.HomeLocationId = Id;
        }
    }
}
