using System;
using System.Collections.Generic;

using VideoOS.Management.Common;

namespace VideoOS.Event.Server.WebService.Configuration
{
    /// <summary>
    /// Base class for the alarm system configuration service.
    /// </summary>
    public class AlarmSecurityBase : WebServiceCommandBase
    {
        #region Protected methods
        /// <summary>
        /// Convert the given object model type into the type used for WebServices.
        /// The identities in the ReadOnlyCollection are both users, groups and evaluated roles.
        /// </summary>
        /// <param name="userIds">readonly collection of user identities</param>
        /// <returns>array of user identities as ws-serializable version</returns>
        protected static Identity[] ToIdentites(System.Collections.ObjectModel.ReadOnlyCollection<UserValidation.Data.UserId> userIds)
        {
            // Builds one Identity per incoming entry in the same order; an empty collection yields
            // an empty array rather than null, while a null collection throws when enumerated.
            System.Collections.Generic.List<Identity> res = new System.Collections.Generic.List<Identity>();

            foreach (UserValidation.Data.UserId ui in userIds)
            {
                Identity i = new Identity();
                i.AccountName = ui.AccountName;
                i.Deleted = ui.Deleted;
                i.Description = ui.Description;
                i.DisplayName = ui.DisplayName;
                i.DistinguishedName = ui.DistinguishedName;
                i.Domain = ui.Domain;
                i.MemberOf = ui.MemberOf;
                i.Members = ui.Members;
                i.Sid = ui.Sid;
                // The type is mapped value by value instead of cast, so the two enums may differ
                // in numbering without corrupting the transferred identity.
                i.Type = ParseUserIdType(ui.Type);

                res.Add(i);
            }

            return res.ToArray();
        }

        /// <summary>
        /// Parse a user id type.
        /// </summary>
        /// <param name="userIdType">user id type to parse</param>
        /// <returns>server client transfer object equivalent of the server user id type</returns>
        private static VideoOS.Management.Common.IdentityType ParseUserIdType(VideoOS.Event.Server.UserValidation.Data.UserIdType userIdType)
        {
            // Each server-side user id type is translated to the transfer enum by name, so adding
            // a member to either enum needs a matching case here.
            switch (userIdType)
            {
                case VideoOS.Event.Server.UserValidation.Data.UserIdType.InvalidIdentity:
                    return VideoOS.Management.Common.IdentityType.InvalidIdentity;
                case VideoOS.Event.Server.UserValidation.Data.UserIdType.Role:
                    return VideoOS.Management.Common.IdentityType.Role;
                case VideoOS.Event.Server.UserValidation.Data.UserIdType.UnknownIdentityType:
                    return VideoOS.Management.Common.IdentityType.UnknownIdentityType;
                case VideoOS.Event.Server.UserValidation.Data.UserIdType.WindowsGroup:
                    return VideoOS.Management.Common.IdentityType.WindowsGroup;
                case VideoOS.Event.Server.UserValidation.Data.UserIdType.WindowsUser:
                    return VideoOS.Management.Common.IdentityType.WindowsUser;
                case VideoOS.Event.Server.UserValidation.Data.UserIdType.BasicUser:
                    return VideoOS.Management.Common.IdentityType.BasicUser;
                // Any unmapped or future value falls back to UnknownIdentityType rather than
                // throwing, so conversion of a whole collection never fails on one odd entry.
                default:
                    return VideoOS.Management.Common.IdentityType.UnknownIdentityType;
            }
        }
        #endregion
    }
}
