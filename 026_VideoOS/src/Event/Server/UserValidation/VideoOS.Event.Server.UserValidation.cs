/*
 * Defines the validators that decide whether an event-server user is accepted.
 * VmoAdminUserValidation accepts an identity only if one of its memberships parses to a fixed
 * administrator role GUID. NoValidation records every user id in the cache as validated and
 * returns it unchanged. VmoTokenValidation builds user ids by reading the identity through a
 * VMOSecurityCommunication created from the config host. CredentialValidation adds an abstract
 * Validate to the UserValidation base, which holds the shared IUserIdCache.
 */
using System;
using VideoOS.Management.Common;
using VideoOS.EventServer.Common.Domain;

namespace VideoOS.Event.Server.UserValidation
{
    /// <summary>
    /// Validation for Administrators of Video OS
    /// </summary>
    public class VmoAdminUserValidation : VmoCredentialValidation
    {
        /// <summary>
        /// Fixed role id compared with each parsed membership entry; the comparison is by GUID
        /// value, so any text format Guid.TryParse accepts for the same id matches.
        /// </summary>
        private Guid _administratorRoleId = new Guid("1f30d14b-ba91-4e8a-8838-eda17931f8fc");
        
        public VmoAdminUserValidation(EventServer.UserValidation.IUserIdCache userIdCache, EventServer.Common.Domain.ConfigHost configHost)
            : base(userIdCache, configHost)
        {
        }

        /// <summary>
        /// Is the user mermber of the predefined Video OS Administrator group
        /// </summary>
        /// <param name="identity"></param>
        /// <returns></returns>
        public override bool AdditionalValidationCheck(Identity identity)
        {
            // A null identity or null membership list gives false rather than an exception.
            // Entries that are not GUIDs are skipped, and the first entry matching the role id
            // ends the loop with true.
            if (identity != null && identity.MemberOf != null)
            {
                foreach(string id in identity.MemberOf)
                {
                    Guid guid;
                    if (Guid.TryParse(id, out guid))
                    {
                        // Administrator Role Guid
                        if (guid.Equals(_administratorRoleId))
                            return true;
                    }
                }
            }

            return false;
        }
    }

    /// <summary>
    /// This class is used to bypass user validation.
    /// </summary>
    public class NoValidation : CredentialValidation
    {
        public NoValidation(EventServer.UserValidation.IUserIdCache userIdCache)
            : base(userIdCache)
        {
        }

        /// <summary>
        /// Every incoming id is reported to the cache through UserValidated and returned as is, so
        /// no caller of this validator ever receives a rejection.
        /// </summary>
        public override Data.UserId Validate(Data.UserId userId)
        {
            // No validation, treat it as valid.
            UserIdCache.UserValidated(userId);

            return userId;
        }

        public override void Start()
        {
        }

        public override void Close()
        {
        }
    }

    /// <summary>
    /// Validation for VMO based identities
    /// </summary>
    public class VmoTokenValidation : TokenValidation
    {
        private Security.VMOSecurityCommunication _vmoSecurityCommunication;

        public VmoTokenValidation(EventServer.UserValidation.IUserIdCache userIdCache, EventServer.Common.Domain.ConfigHost configHost)
            : base(userIdCache)
        {
            // Created once per validator from the config host and reused by every CreateUserId
            // call.
            _vmoSecurityCommunication = new Security.VMOSecurityCommunication(configHost);
        }

        /// <summary>
        /// Create a VMO User Id.
        /// </summary>
        /// <param name="userName">The casted username</param>
        /// <returns></returns>
        protected override Data.UserId CreateUserId(string userName)
        {
            // The name on the id returned by ReadIdentity is replaced with the name passed in, so
            // callers always see the name they asked for.
            Data.UserId userId = _vmoSecurityCommunication.ReadIdentity(userName);
            userId.Name = userName;
            return userId;
        }

    }

    /// <summary>
    /// Convenient base class for Credential based authentication
    /// </summary>
    public abstract class CredentialValidation : UserValidation
    {
        /// <summary>
        /// Takes the caller's user id and returns the id to use; NoValidation returns the same
        /// instance after marking it valid in the cache.
        /// </summary>
        public abstract Data.UserId Validate(Data.UserId userId);

        public CredentialValidation(EventServer.UserValidation.IUserIdCache userIdCache) : base(userIdCache)
        {
        }
    }

}
