/*
 * Mirrors HardwareUser for the web API, with two static converters that copy the same five fields
 * in opposite directions. Both converters throw ArgumentNullException on null input, and neither
 * transforms a value, so a round trip from HardwareUser to model and back gives equal field
 * values.
 */
using System;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Definition;

namespace VideoOS.Common.Integration.WebApi.Models.Server
{
    public class HardwareUserModel
    {
        public string UserId { get; set; }
        public string UserName { get; set; }
        /// <summary>
        /// UserLevelString and UserLevel are copied separately; neither converter derives one from
        /// the other, so they can disagree if a caller sets only one.
        /// </summary>
        public string UserLevelString { get; set; }
        public string UserPassword { get; set; }
        public HardwareUserLevel UserLevel { get; set; }
        /// <summary>
        /// Builds a model from a HardwareUser by assigning its five fields one to one.
        /// </summary>
        public static HardwareUserModel FromHardwareUser(HardwareUser hardwareUser)
        {
            if (hardwareUser == null)
            {
                throw new ArgumentNullException(nameof(hardwareUser));
            }
            return new HardwareUserModel
            {
                UserId = hardwareUser.UserId,
                UserName = hardwareUser.UserName,
                UserLevelString = hardwareUser.UserLevelString,
                UserPassword = hardwareUser.UserPassword,
                UserLevel = hardwareUser.UserLevel
            };
        }

        /// <summary>
        /// Inverse of FromHardwareUser; a field added to either class must be added to both
        /// converters, or a round trip loses it.
        /// </summary>
        public static HardwareUser ToHardwareUser(HardwareUserModel hardwareUserModel)
        {
            if (hardwareUserModel == null)
            {
                throw new ArgumentNullException(nameof(hardwareUserModel));
            }
            return new HardwareUser
            {
                UserId = hardwareUserModel.UserId,
                UserName = hardwareUserModel.UserName,
                UserLevelString = hardwareUserModel.UserLevelString,
                UserPassword = hardwareUserModel.UserPassword,
                UserLevel = hardwareUserModel.UserLevel
            };
        }
    }
}
