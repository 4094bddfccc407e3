/*
 * Holds shared LPR identifiers and type-name strings as static fields, read directly through the
 * class name without creating an instance.
 */
using System;

namespace VideoOS.RemoteClient.Application.Data.LPR.Common
{
    abstract class Constants
    {
        /// <summary>
        /// Abstract with a protected constructor, the class can only be instantiated through a
        /// subclass, and none is needed to read its static members.
        /// </summary>
        protected Constants()
        {
        }

        public static Guid LPRPluginDefinitionId = new Guid("6f714690-e09f-4d6a-a0ca-9f913ca125e8");
        public static Guid UnlistedLicensePlateListId = new Guid("322b1e5f-7ee4-423e-8df4-10e27bfd3036"); // Unlisted license plates list ID

        public static string LPREventType = "LPR Event";
        public static string LPRSourceType = "LPR Source";
        public static string LPRListType = "LPR List";
        public static string LPRPlateObjectType = "LPR Plate";
    }
}
