/*
 * Stores a link point on the map that targets another map by map id and server id, with a color
 * and a display style, and takes part in the shared load, save and edit flow of map items. The
 * setters mark the item dirty only when a value changes. Load assigns through them and then clears
 * the flag, and Save copies the same four values into the datagram built by the base class.
 */
using VideoOS.RemoteClient.GisMapData.Common;
using VideoOS.RemoteClient.GisMapData.Interfaces;
using System;
using VideoOS.GisMapSharedData.DataContracts.Attributes;
using VideoOS.Utilities.Validation;
using VideoOS.GisMapSharedData.DataContracts.Item;
using VideoOS.UI.Common.WPF;
using VideoOS.RemoteClient.UI.Common.WPF.Properties.Annotations;

namespace VideoOS.RemoteClient.GisMapData.MapItems
{
    [Datagram(typeof(LegacyLinkMapItemData))]
    public class LegacyLinkMapItem : PointMapItem, IEditableMapItem, IDeletableMapItem
    {
        private Guid _targetMapId;
        private Guid _targetServerId;
        private string _color;
        private LinkDisplayStyle _displayStyle;
        
        public LegacyLinkMapItem(IMapLayer hostLayer, string name, string color, MapPoint position) : base(hostLayer, position, Guid.Empty)
        {
            _color = color;
            _name = name;
        }

        public LegacyLinkMapItem(IMapLayer hostLayer, MapItemConstructorActions constructorAction) : base(hostLayer, constructorAction)
        {
        }

        [Datafield]
        public Guid TargetMapId
        {
            get { return _targetMapId; }
            // SetProperty returns true only on a change, so the OR can set IsDirty but never
            // clears it; clearing happens in Load and in the base Save.
            set { IsDirty |= SetProperty(ref _targetMapId, value); }
        }

        [Datafield]
        public Guid TargetServerId
        {
            get { return _targetServerId; }
            set { IsDirty |= SetProperty(ref _targetServerId, value); }
        }

        [Datafield]
        public string Color
        {
            get { return _color; }
            set { IsDirty |= SetProperty(ref _color, value); }
        }

        [Datafield]
        public LinkDisplayStyle DisplayStyle
        {
            get { return _displayStyle; }
            set { IsDirty |= SetProperty(ref _displayStyle, value); }
        }

        // This method must be overridden in all descendants so they can initialize the item's private fields.
        public override bool BeginEdit(MapItemEditContext context)
        {
            // Move, Resize and name edits turn on edit mode and return true. Properties and
            // Details return false and leave the mode unchanged. Any other value throws.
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
            // Called after every edit, whether or not it changed anything, so edit mode always
            // ends here.
            IsEditMode = false;
        }

        public override bool Load([NotNull] object datagram, UIContext context)
        {
            datagram.NullCheck();
            // The cast throws if the datagram is of another type; the null check above runs first.
            var linkMapItemData = (LegacyLinkMapItemData)datagram;


            var result = base.Load(linkMapItemData, context);

            TargetMapId = linkMapItemData.TargetMapId;
            TargetServerId = linkMapItemData.TargetServerId;
            Color = linkMapItemData.Color;
            // Any integer that isn't a defined LinkDisplayStyle value falls back to IconAndText,
            // so DisplayStyle never holds an undefined value.
            if (Enum.IsDefined(typeof(LinkDisplayStyle), linkMapItemData.DisplayStyleId))
            {
                DisplayStyle = (LinkDisplayStyle)linkMapItemData.DisplayStyleId;
            }
            else
            {
                DisplayStyle = LinkDisplayStyle.IconAndText;
            }
            // The setters above mark the item dirty, so the flag is cleared once the loaded values
            // are in place.
            IsDirty = false;
            return result;
        }

        public override object Save(UIContext uiContext)
        {
            // The base Save creates the datagram of the declared type, fills the common fields and
            // clears IsDirty.
            var linkItemData = (LegacyLinkMapItemData)base.Save(uiContext);
            linkItemData.TargetMapId = TargetMapId;
            linkItemData.TargetServerId = TargetServerId;
            linkItemData.Color = Color;
            linkItemData.DisplayStyleId = (int)DisplayStyle;
            return linkItemData;
        }

        protected override void Dispose(bool disposing)
        {
            // Close runs on every call here, before the base Dispose, which calls Close again on
            // its first call with disposing true.
            Close();
            base.Dispose(disposing);
        }
    }
}
