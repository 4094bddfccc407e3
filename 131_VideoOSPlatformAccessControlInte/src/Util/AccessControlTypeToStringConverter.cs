/*
 * Converts between the five access control element types and short text tags. TypeToString
 * compares against each type in turn. TypeFromString switches on the same constants, so a tag
 * written by one method is read back by the other. For example, typeof(AccessControlEventType)
 * becomes "EventType", and "EventType" returns it.
 */
using System;
using VideoOS.Platform.AccessControl.Internal.AccessControlElements;

namespace VideoOS.Platform.AccessControl.Internal.Util
{
    abstract class AccessControlTypeToStringConverter
    {
        /// <summary>
        /// Both methods use these constants, so changing a value changes which strings
        /// TypeFromString accepts.
        /// </summary>
        private const string StateType = "StateType";
        private const string CommandType = "CommandType";
        private const string EventType = "EventType";
        private const string ServerType = "ServerType";
        private const string UnitType = "UnitType";

        public static string TypeToString(Type accessControlType)
        {
            if (accessControlType == typeof(AccessControlStateType))
                return StateType;
            if (accessControlType == typeof(AccessControlCommandType))
                return CommandType;
            if (accessControlType == typeof(AccessControlEventType))
                return EventType;
            if (accessControlType == typeof(AccessControlServerType))
                return ServerType;
            if (accessControlType == typeof(AccessControlUnit))
                return UnitType;

            // Any other type, including null, gives an empty string, and TypeFromString turns that
            // into null.
            return string.Empty;
        }

        public static Type TypeFromString(string accessControlTypeString)
        {
            switch (accessControlTypeString)
            {
                case StateType:
                    return typeof(AccessControlStateType);
                case CommandType:
                    return typeof(AccessControlCommandType);
                case EventType:
                    return typeof(AccessControlEventType);
                case ServerType:
                    return typeof(AccessControlServerType);
                case UnitType:
                    return typeof(AccessControlUnit);
                // Unknown, empty or null strings return null, not an exception.
                default:
                    return null;
            }
        }
    }
}
