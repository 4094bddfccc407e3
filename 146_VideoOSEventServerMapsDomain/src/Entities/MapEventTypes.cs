/*
 * Exposes four visual element object type GUIDs under map event names. The values are copied once,
 * when the class is initialized, from VisualElementObjectTypes in this namespace.
 */
using System;
using VideoOS.EventServer.Events.Domain.Utils;

namespace VideoOS.EventServer.Maps.Domain.Entities
{
    public class MapEventTypes : EventServerTypes
    {
        /// <summary>
        /// These equal VisualElementObjectTypes.Hotzone, Map, PTZCamera and Text, which never
        /// change after their own initialization, so the copies stay in step.
        /// </summary>
        private static Guid _hotZone = VisualElementObjectTypes.Hotzone;
        private static Guid _map = VisualElementObjectTypes.Map;
        private static Guid _ptzCamera = VisualElementObjectTypes.PTZCamera;
        private static Guid _text = VisualElementObjectTypes.Text;

        /// <summary>
        /// VisualElementObjectTypes.HotZone
        /// </summary>
        public static Guid HotZone { get { return _hotZone; } }

        /// <summary>
        /// VisualElementObjectTypes.Map
        /// </summary>
        public static Guid Map { get { return _map; } }

        /// <summary>
        /// VisualElementObjectTypes.PTZCamera
        /// </summary>
        public static Guid PtzCamera { get { return _ptzCamera; } }
        
        /// <summary>
        /// VisualElementObjectTypes.Text
        /// </summary>
        public static Guid Text { get { return _text; } }
    }
}
