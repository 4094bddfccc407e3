/*
 * Holds a map link as a navigation point on the map; the link can target a map, a location in it
 * and a server, and it also carries a color and a display style. The property setters raise change
 * notification and set the dirty flag only when a value really changes. Load fills them from the
 * datagram, maps the datagram's LocationId to TargetLocationId and clears the flag, and Save
 * writes the values back the other way. Dispose is guarded by its own flag, so its body runs once.
 */
using VideoOS.RemoteClient.GisMapData.Common;
using VideoOS.RemoteClient.GisMapData.Interfaces;
using System;
using VideoOS.GisMapSharedData.DataContracts.Attributes;
using VideoOS.GisMapSharedData.DataContracts.Item;
using VideoOS.UI.Common.WPF;
using VideoOS.RemoteClient.UI.Common.WPF.Properties.Annotations;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.GisMapData.MapItems
{
    [Datagram(typeof(LinkMapItemData))]
    public class LinkMapItem : NavigationMapItem, IDeletableMapItem
    {
        private Guid _targetMapId;
        private Guid _targetLocationId;
        private Guid _targetServerId;
        private string _color;
        private LinkDisplayStyle _displayStyle;
        /// <summary>
        /// Protected so derived types can tell whether this class's Dispose has already run; it is
        /// set before Close, so a reentrant call returns early.
        /// </summary>
        protected bool _isDisposed;

        public LinkMapItem(IMapLayer hostLayer, string name, string color, MapPoint position) : base(hostLayer, position, Guid.Empty)
        {
            _color = color;
            _name = name;
        }

        public LinkMapItem(IMapLayer hostLayer, MapItemConstructorActions constructorAction) : base(hostLayer, constructorAction)
        {
        }

        [Datafield]
        public Guid TargetMapId
        {
            get { return _targetMapId; }
            // SetProperty returns true only on a change, so the OR can set IsDirty but never
            // clears it; Load and the base Save clear it.
            set { IsDirty |= SetProperty(ref _targetMapId, value); }
        }

        [Datafield]
        public Guid TargetLocationId
        {
            get { return _targetLocationId; }
            set { IsDirty |= SetProperty(ref _targetLocationId, value); }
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
            // Details return false without changing the mode. Any other value throws.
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
            // Always called when editing finishes, so edit mode is switched off unconditionally.
            IsEditMode = false;
        }

        public override bool Load([NotNull] object datagram, UIContext context)
        {
            datagram.NullCheck();
            // The cast throws for any other datagram type; the null check runs before it.
            var linkItemData = (LinkMapItemData)datagram;

            var result = base.Load(linkItemData, context);

            TargetMapId = linkItemData.TargetMapId;
            TargetServerId = linkItemData.TargetServerId;
            // The datagram names this field LocationId; Save writes it back under the same name.
            TargetLocationId = linkItemData.LocationId;
            Color = linkItemData.Color;
            // A style id that is not defined in LinkDisplayStyle, for example an out-of-range
            // integer, becomes IconAndText, so DisplayStyle never holds an undefined value.
            if (Enum.IsDefined(typeof(LinkDisplayStyle), linkItemData.DisplayStyleId))
            {
                DisplayStyle = (LinkDisplayStyle)linkItemData.DisplayStyleId;
            }
            else
            {
                DisplayStyle = LinkDisplayStyle.IconAndText;
            }
            // The setter assignments above set IsDirty, so it is reset here to mark the freshly
            // loaded state as unchanged.
            IsDirty = false;
            return result;
        }

        public override object Save(UIContext uiContext)
        {
            var linkItemData = (LinkMapItemData)base.Save(uiContext);
            linkItemData.TargetMapId = TargetMapId;
            linkItemData.LocationId = TargetLocationId;
            linkItemData.TargetServerId = TargetServerId;
            linkItemData.Color = Color;
            linkItemData.DisplayStyleId = (int)DisplayStyle;
            return linkItemData;
        }

        protected override void Dispose(bool disposing)
        {
            // Only the first call gets past this check; later calls return at once, whichever
            // Dispose entry they come from.
            if (_isDisposed)
                return;
            _isDisposed = true;
            // The base Dispose then calls Close again when disposing is true and it hasn't run
            // before.
            Close();
            base.Dispose(disposing);
        }
    }
}
