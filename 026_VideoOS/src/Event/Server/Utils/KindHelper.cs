/*
 * Classifies platform Kind guids by plain equality checks against fixed lists. IsDeviceKind is an
 * extension method covering six kinds. IsSystemKind is an ordinary static method covering
 * twenty-five kinds, which include all six device kinds, so any guid that passes IsDeviceKind also
 * passes IsSystemKind.
 */
using System;
using VideoOS.Platform;

namespace VideoOS.Event.Server.Utils
{
    internal static class KindHelper
    {
        internal static bool IsDeviceKind(this Guid kind)
        {
            if (kind.Equals(Kind.Camera) ||
                kind.Equals(Kind.InputEvent) ||
                kind.Equals(Kind.Microphone) ||
                kind.Equals(Kind.Output) ||
                kind.Equals(Kind.Speaker) ||
                kind.Equals(Kind.Metadata))
                return true;
            return false;
        }

        /// <summary>
        /// This is not an extension method, so it must be called as KindHelper.IsSystemKind(kind).
        /// </summary>
        internal static bool IsSystemKind(Guid kind)
        {
            if (kind.Equals(Kind.Bookmark) ||
                kind.Equals(Kind.Camera) ||
                kind.Equals(Kind.Folder) ||
                kind.Equals(Kind.Hardware) ||
                kind.Equals(Kind.InputEvent) ||
                kind.Equals(Kind.Matrix) ||
                kind.Equals(Kind.Metadata) ||
                kind.Equals(Kind.Microphone) ||
                kind.Equals(Kind.Output) ||
                kind.Equals(Kind.PlaybackController) ||
                kind.Equals(Kind.Preset) ||
                kind.Equals(Kind.Role) ||
                kind.Equals(Kind.Screen) ||
                kind.Equals(Kind.Server) ||
                kind.Equals(Kind.SmartWall) ||
                kind.Equals(Kind.SmartWallPreset) ||
                kind.Equals(Kind.Speaker) ||
                kind.Equals(Kind.TimeProfile) ||
                kind.Equals(Kind.TransactSource) ||
                kind.Equals(Kind.TriggerEvent) ||
                kind.Equals(Kind.User) ||
                kind.Equals(Kind.View) ||
                kind.Equals(Kind.ViewItemInstance) ||
                kind.Equals(Kind.Window) ||
                kind.Equals(Kind.WorkSpace))
                return true;
            return false;
        }
    }
}
