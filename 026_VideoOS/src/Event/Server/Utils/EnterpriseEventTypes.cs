using System;

namespace VideoOS.Event.Server.Utils
{
    /// <summary>
    /// Used for extracting EventTypes from enterprise configuration
    /// </summary>
    public static class EnterpriseEventTypes
    {
        #region Global Event Guid

        /// <summary>
        /// Fixed ids shared across servers. These values must not change, or stored and remote
        /// references will stop matching.
        /// </summary>
        private static Guid _unknown = new Guid("130556B6-226B-4283-98AD-175C3B89BF7B");
        private static Guid _generic = new Guid("0401E2F7-ADE4-4DB4-862B-F98669C23FF6");
        private static Guid _manual = new Guid("C12DA111-7F72-40CC-BB25-C840E89283AE");
        private static Guid _timer = new Guid("7F50A7C2-A6E7-4AD3-8069-D7A60EEF3F90");

        /// <summary>
        /// Returns a fixed Guid for Unknown, use if we don't know how to
        /// convert format from enterprise server
        /// </summary>
        public static Guid Unknown
        {
            get
            {
                return _unknown;
            }
        }

        /// <summary>
        /// Returns a fixed Guid for Generic
        /// </summary>
        public static Guid Generic
        {
            get
            {
                return _generic;
            }
        }

        /// <summary>
        /// Returns a fixed Guid for Manual
        /// </summary>
        public static Guid Manual
        {
            get
            {
                return _manual;
            }
        }

        /// <summary>
        /// Returns a fixed Guid for Timer
        /// </summary>
        public static Guid Timer
        {
            get
            {
                return _timer;
            }
        }
#endregion

        /// <summary>
        /// Converts xml enterprise event type to a guid describing the same type.
        /// </summary>
        /// <param name="type">String describing a event type from configuration xml</param>
        /// <returns>Guid of corresponding type compatible with VMS event server</returns>
        public static Guid ConvertToGlobalEventType(string type)
        {
            if (string.IsNullOrEmpty(type))
            {
                // Null or empty input throws. Callers must check the value first if they want
                // Unknown.
                throw new Exception(string.Format(System.Globalization.CultureInfo.InvariantCulture, "Error converting null of empty xml enterprise event type"));
            }

            // Matching is case-insensitive, so "Generic" and "GENERIC" both map to Generic.
            type = type.ToLower(System.Globalization.CultureInfo.InvariantCulture);

            switch (type)
            {
                case "generic":
                    return Generic;
                case "manual":
                    return Manual;
                case "timer":
                    return Timer;
                default:
                    // Any unrecognised type, including "output", maps to Unknown.
                    return Unknown;
            }
        }

        /// <summary>
        /// Converts xml enterprise event type to a VMS sdk item type describing the same type
        /// </summary>
        /// <param name="type">String describing a event type from configuration xml</param>
        /// <param name="subType">Returns a integer for corresponding subtype of returned VMS type</param>
        /// <returns>VMS item type</returns>
        public static VideoOS.EventServer.Common.Domain.Items.ItemType ConvertToItemType(string type,out int subType)
        {
            if (string.IsNullOrEmpty(type))
            {
                throw new Exception(string.Format(System.Globalization.CultureInfo.InvariantCulture,"Error converting null of empty xml enterprise event type"));
            }

            type = type.ToLower(System.Globalization.CultureInfo.InvariantCulture);

            switch (type)
            {
                // Only "output" gives Output. Everything else gives Input, with subType 1 only for
                // "manual".
                case "output":
                    subType = 0;
                    return VideoOS.EventServer.Common.Domain.Items.ItemType.Output;
                case "manual":
                    subType = 1;
                    return VideoOS.EventServer.Common.Domain.Items.ItemType.Input;
                default:
                    subType = 0;
                    return VideoOS.EventServer.Common.Domain.Items.ItemType.Input;
            }
        }
    }
}
