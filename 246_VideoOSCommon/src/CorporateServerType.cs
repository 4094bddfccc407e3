/*
 * Server type offering two Windows authentication entries, with WindowsDefault as the default. It
 * reports one fixed GUID through both the ServerTypeId override and the static GetServerTypeId, so
 * callers can compare types without an instance.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using VideoOS.Common.Properties;

namespace VideoOS.Common
{
    public class CorporateServerType : ServerType
    {
        private List<AuthenticationInfo> authenticationList;

        public CorporateServerType(string name)
            : base(name)
        {
            // Built per instance, with the WindowsDefault entry added first, ahead of the plain
            // Windows entry.
            authenticationList = new List<AuthenticationInfo>();
            authenticationList.Add(new AuthenticationWindowsDefault(Resources.UserLabelWindows, Resources.PasswordLabelWindows));
            authenticationList.Add(new AuthenticationWindows(Resources.UserLabelWindows, Resources.PasswordLabelWindows));
        }
        public override Guid ServerTypeId { get { return GetServerTypeId(); } }

        public override AuthenticationType DefaultAuthenticationType { get { return AuthenticationType.WindowsDefault; } }

        public override ReadOnlyCollection<AuthenticationInfo> AuthenticationTypes
        {
            // Each call wraps the live list in a new read-only view, so callers cannot add or
            // remove entries.
            get { return new ReadOnlyCollection<AuthenticationInfo>(authenticationList); }
        }

        public static Guid GetServerTypeId()
        {
            return new Guid("3D4D610D-2A1B-4D1E-BF09-006F3EA50E0B");
        }
    }
}
