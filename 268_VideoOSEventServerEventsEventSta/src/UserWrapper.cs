/*
 * Presents a bare name and a SID-or-Guid string as an IUser. Only Name, Sid, LocalSid, AllSids,
 * MemberOf, SystemId and Type can be read, and every other member throws NotSupportedException.
 * Only LocalSid can be set; every other setter throws. Type is worked out from the id string on
 * first read and then cached.
 */
namespace VideoOS.EventServer.Events.EventStatusSubscriptionWsApi
{
    using System;
    using System.Collections.Generic;
    using System.Security.Principal;
    using VideoOS.Common.UserAuthentication;

    internal class UserWrapper: IUser
    {
        private readonly string _name;
        private readonly string _sidOrGuid;
        /// <summary>
        /// Stays null until Type is first read, then holds the derived value.
        /// </summary>
        private UserType? _type;

        public UserWrapper(string name, string sidOrGuid)
        {
            _name = name;
            _sidOrGuid = sidOrGuid;
            // Starts with the same string as Sid but, unlike Sid, can be reassigned.
            LocalSid = sidOrGuid;
        }

        public string Name
        {
            get => _name;
            set => throw new NotSupportedException();
        }

        public string Sid
        {
            get => _sidOrGuid; 
            set => throw new NotSupportedException();
        }

        public string LocalSid { get; set; }

        /// <summary>
        /// A new one-element array is returned on each read.
        /// </summary>
        public string[] AllSids => new[] {_sidOrGuid};

        public IReadOnlyCollection<Guid> Roles => throw new NotSupportedException();

        public string Location
        {
            get => throw new NotSupportedException();
            set => throw new NotSupportedException();
        }

        public bool Deleted
        {
            get => throw new NotSupportedException();
            set => throw new NotSupportedException();
        }

        public string Description
        {
            get => throw new NotSupportedException();
            set => throw new NotSupportedException();
        }

        public string DisplayName
        {
            get => throw new NotSupportedException();
            set => throw new NotSupportedException();
        }

        public string DistinguishedName
        {
            get => throw new NotSupportedException();
            set => throw new NotSupportedException();
        }

        public string[] MemberOf
        {
            // Returns null instead of throwing, so no group list is reported.
            get => null;
            set => throw new NotSupportedException();
        }

        public string[] Members
        {
            get => throw new NotSupportedException();
            set => throw new NotSupportedException();
        }

        public UserType Type
        {
            get
            {
                if (!_type.HasValue)
                {
                    _type = GetUserTypeFromSid();
                }

                return _type.Value;
            }
            set => throw new NotSupportedException();
        }

        public string AccountName => throw new NotSupportedException();

        public string Domain => throw new NotSupportedException();

        public Guid Guid
        {
            get => throw new NotSupportedException();
            set => throw new NotSupportedException();
        }

        public string Username
        {
            get => throw new NotSupportedException();
            set => throw new NotSupportedException();
        }

        public string Password
        {
            get => throw new NotSupportedException();
            set => throw new NotSupportedException();
        }

        public Guid SystemId
        {
            get => Guid.Empty;
            set => throw new NotSupportedException();
        }

        public bool IsAdministrator => throw new NotSupportedException();

        /// <summary>
        /// A string that parses as a Guid gives Custom. A string starting with "S-" in any case is
        /// parsed as a Windows SID: an account SID gives WindowsGroup, and any other valid SID
        /// gives WindowsUser. Every other string gives WindowsUser.
        /// </summary>
        private UserType GetUserTypeFromSid()
        {
            if (Guid.TryParse(_sidOrGuid, out _))
                return UserType.Custom;

            if (_sidOrGuid.StartsWith("S-", StringComparison.OrdinalIgnoreCase))
            {
                try
                {
                    // The constructor throws on a malformed SID, and the catch maps that case to
                    // WindowsUser.
                    var secI = new SecurityIdentifier(_sidOrGuid);
                    if (secI.IsAccountSid())
                        return UserType.WindowsGroup;
                    else
                        return UserType.WindowsUser;
                }
                catch (Exception)
                {
                    return UserType.WindowsUser;
                }
            }

            return UserType.WindowsUser;
        }
    }
}
