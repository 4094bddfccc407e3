/*
 * Maps platform item types, classification strings and single-letter source filters to Kind GUIDs.
 * Unrecognised inputs give Guid.Empty, or an empty list for the filter.
 */
using System;
using System.Collections.Generic;
using VideoOS.Platform;

namespace VideoOS.EventServer.Common.Domain.Items
{
    public static class KindProvider
    {
        /// <summary>
        /// subType only matters for Input: 1 gives TriggerEvent and any other value gives
        /// InputEvent.
        /// </summary>
        public static Guid GetKind(ItemType itemType, int subType)
        {
            switch (itemType)
            {
                case ItemType.Server:
                    return Kind.Server;
                case ItemType.Camera:
                    return Kind.Camera;
                case ItemType.Microphone:
                    return Kind.Microphone;
                case ItemType.Speaker:
                    return Kind.Speaker;
                case ItemType.Input:
                    if (subType == 1)
                    {
                        return Kind.TriggerEvent;
                    }

                    return Kind.InputEvent;
                case ItemType.Output:
                    return Kind.Output;
                case ItemType.Hardware:
                    return Kind.Hardware;
                case ItemType.MetadataDevice:
                    return Kind.Metadata;
            }

            return Guid.Empty;
        }

        /// <summary>
        /// Plug-in items report their own plug-in type GUID, and an item typed PlugIn that is not a
        /// PlugInItem falls back to Folder. Other items go through the ItemType overload with their
        /// Subtype.
        /// </summary>
        public static Guid GetKind(BaseItem item)
        {
            if (item.Type == ItemType.PlugIn)
            {
                if (item is PlugInItem plugInItem)
                {
                    return plugInItem.PlugInType;
                }

                return Kind.Folder;
            }

            return GetKind(item.Type, item.Subtype);
        }

        /// <summary>
        /// Matching is exact and case-sensitive. Unlike the ItemType overload, PIRElement treats
        /// only subType 0 as an input event, so subType 2 gives TriggerEvent here but InputEvent
        /// there.
        /// </summary>
        public static Guid GetKind(string classification, int subType)
        {
            switch (classification)
            {
                case "EngineElement":
                    return Kind.Server;
                case "CameraElement":
                    return Kind.Camera;
                case "PIRElement":
                    if (subType == 0)
                    {
                        return Kind.InputEvent;
                    }

                    return Kind.TriggerEvent;
                case "OutputElement":
                    return Kind.Output;
            }

            return Guid.Empty;
        }

        /// <summary>
        /// Each letter is tested with a case-sensitive Contains, so letter order and repeats do not
        /// matter and the result follows the fixed order below. Example: "CIS" gives Server,
        /// Camera, InputEvent, TriggerEvent. A null string or one with no known letters gives an
        /// empty list.
        /// </summary>
        public static List<Guid> FilterSourcesToKinds(string sources)
        {
            var kinds = new List<Guid>();
            if (sources != null)
            {
                if (sources.Contains("S"))
                {
                    kinds.Add(Kind.Server);
                }

                if (sources.Contains("C"))
                {
                    kinds.Add(Kind.Camera);
                }

                // One letter covers both input and trigger events.
                if (sources.Contains("I"))
                {
                    kinds.Add(Kind.InputEvent);
                    kinds.Add(Kind.TriggerEvent);
                }

                if (sources.Contains("O"))
                {
                    kinds.Add(Kind.Output);
                }

                if (sources.Contains("H"))
                {
                    kinds.Add(Kind.Hardware);
                }

                if (sources.Contains("M"))
                {
                    kinds.Add(Kind.Microphone);
                }
            }

            return kinds;
        }
    }
}
