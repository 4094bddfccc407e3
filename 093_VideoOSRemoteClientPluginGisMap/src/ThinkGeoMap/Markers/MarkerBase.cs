/*
 * Declares the properties every map marker must supply and manages one mouse input behavior per
 * marker. Init clears the context menu and replaces any earlier behavior with a new one. The new
 * behavior is configured from the subclass's drag, double-click and long-press support, given to
 * the subclass to register handlers, then attached. Close detaches and unregisters it, and Init
 * can run again since it detaches first.
 */
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using ThinkGeo.Core;
using VideoOS.RemoteClient.GisMapData.Interfaces;
using VideoOS.UI.Common.WPF.Behaviors;
using VideoOS.UI.Common.WPF.Behaviors.Input;

namespace VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Markers
{
    public abstract class MarkerBase : Marker, IMarker
    {
        private MouseInputBehavior _mouseInputBehavior;

        protected MarkerBase(PointShape position)
            : base(position)
        {
        }

        public abstract int ZIndex { get; }

        public abstract int SetZIndex(int zIndexValue);

        public abstract string Id { get; }

        public abstract bool IsClusterMarker { get; }

        public abstract List<IPointMapItem> MapItems { get; }

        public abstract bool IsPermanentMarker { get; }

        public abstract bool IsBuildingAware { get; }

        public abstract bool SupportsDragDrop { get; }

        public abstract bool SupportsDoubleClick { get; }

        public abstract bool SupportsLongPressing { get; }

        /// <summary>
        /// Subclasses hook their handlers to the behavior here, before it is attached.
        /// </summary>
        protected virtual void RegisterMouseInputEvents(IMouseInput input)
        {
        }

        /// <summary>
        /// Counterpart of RegisterMouseInputEvents, called after the behavior is detached.
        /// </summary>
        protected virtual void UnRegisterMouseInputEvents(IMouseInput input)
        {
        }

        private void DetachInputBehaviors()
        {
            if (_mouseInputBehavior != null)
            {
                _mouseInputBehavior.Detach();
                UnRegisterMouseInputEvents(_mouseInputBehavior);
            }

            _mouseInputBehavior = null;
        }

        private static MouseInputBehavior MouseInputFactory()
        {
            return new MouseInputBehavior();
        }

        public virtual void Init()
        {
            ContextMenu = null;
            DetachInputBehaviors();
            _mouseInputBehavior = MouseInputFactory();
            // Every event the behavior has enabled is marked handled, so it does not travel
            // further.
            _mouseInputBehavior.MarkAllEnabledEventsAsHandled = true;
            _mouseInputBehavior.IsDraggingEnabled = SupportsDragDrop;
            // Double-click support is read through a provider each time it is needed, so markers
            // whose answer depends on setup mode stay current.
            _mouseInputBehavior.IsDoubleClickEnabledProvider = () => SupportsDoubleClick;
            _mouseInputBehavior.IsLongPressEnabled = SupportsLongPressing;

            RegisterMouseInputEvents(_mouseInputBehavior);
            _mouseInputBehavior.Attach(this);
        }

        public virtual void Close()
        {
            DetachInputBehaviors();
        }
    }
}
