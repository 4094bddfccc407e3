/*
 * Holds shared empty sequences of access control properties, categories, and state, event and
 * command type ids, each backed by a zero-length array.
 */
namespace VideoOS.PriteTia.Plugin
{
    using System.Collections.Generic;
    using VideoOS.Platform.AccessControl.Plugin;

    internal static class Properties
    {
        /// <summary>
        /// One array per field is created before its class is first used, so returning it allocates
        /// nothing new.
        /// </summary>
        public static IEnumerable<ACProperty> Empty = new ACProperty[0];
    }

    internal static class Categories
    {
        public static IEnumerable<string> Empty = new string[0];
    }

    internal static class StateTypeIds
    {
        public static IEnumerable<string> Empty = new string[0];
    }

    internal static class EventTypeIds
    {
        public static IEnumerable<string> Empty = new string[0];
    }

    internal static class CommandTypeIds
    {
        public static IEnumerable<string> Empty = new string[0];
    }
}
