using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using VideoOS.Common.Integration.Properties;
using VideoOS.Common.Interfaces;

namespace VideoOS.Common.Integration
{
    /// <summary>
    /// A type of VMS servers
    /// </summary>
    public abstract class ServerType : IServerType
    {
        private string _serverTypeName;

        /// <summary>
        /// Constructor of ServerType with user readable name of server type
        /// </summary>
        /// <param name="serverTypeName">User readable name of server type</param>
        protected ServerType(string serverTypeName)
        {
            // Stored as given without a check; UnknownServerType passes an empty string, so
            // ToString on it returns an empty string.
            _serverTypeName = serverTypeName;
        }

        /// <summary>
        /// Server Type Guid
        /// </summary>
        /// <remarks>
        /// This value is hardcoded in MeltaLio main server products.
        /// Other server types might use different value.
        /// </remarks>
        public abstract Guid ServerTypeId
        {
            get;
        }

        /// <summary>
        /// User readable name of server type
        /// </summary>
        public string ServerTypeName
        {
            get { return _serverTypeName; }
        }

        /// <summary>
        /// Default connection authentication for server type
        /// </summary>
        public abstract ConnectionAuthenticationType DefaultAuthenticationType
        {
            get;
        }

        /// <summary>
        /// All connection authentication types for server type
        /// </summary>
        public abstract ReadOnlyCollection<AuthenticationInfo> AuthenticationTypes
        {
            get;
        }

        /// <summary>
        /// Default ToString override returning server type name
        /// </summary>
        public override string ToString()
        {
            return ServerTypeName;
        }
    }

    /// <summary>
    /// Corporate server edition
    /// </summary>
    public class CorporateServerType : ServerType
    {
        /// <summary>
        /// Filled once in the constructor and never changed afterwards, so every
        /// AuthenticationTypes call shows the same entries in the same order.
        /// </summary>
        private List<AuthenticationInfo> authenticationList;
        /// <summary>
        /// Constructor of CorporateServerType when authentication types and log in window labels are already localized
        /// </summary>
        /// <param name="name">User readable name of MeltaLio Corporate server type</param>
        public CorporateServerType(string name) :
            base(name)
        {
            authenticationList = new List<AuthenticationInfo>();
            // The order here is the order callers see: Windows default, Windows account, Basic,
            // then External. Corporate is the only server type shown that offers External.
            authenticationList.Add(new AuthenticationWindowsDefault(LoginResources.UserLabelWindows, LoginResources.PasswordLabelWindows));
            authenticationList.Add(new AuthenticationWindows(LoginResources.UserLabelWindows, LoginResources.PasswordLabelWindows));
            authenticationList.Add(new AuthenticationBasic(LoginResources.UserLabelBasic, LoginResources.PasswordLabelBasic));
            // The External entry uses the Basic labels and starts disabled with no provider id
            // until these are set.
            authenticationList.Add(new AuthenticationExternal(LoginResources.UserLabelBasic, LoginResources.PasswordLabelBasic));
        }

        /// <summary>
        /// Server Type Guid
        /// </summary>
        public override Guid ServerTypeId
        {
            get
            {
                // Delegates to the static property so callers can compare against the id without
                // creating an instance.
                return GetServerTypeId;
            }
        }

        /// <summary>
        /// Default connection authentication - Windows authentication with Windows credentials
        /// </summary>
        public override ConnectionAuthenticationType DefaultAuthenticationType
        {
            get { return Interfaces.ConnectionAuthenticationType.WindowsDefault; }
        }

        /// <summary>
        /// All connection authentication types
        /// </summary>
        /// <returns>Returns all connection authentication types</returns>
        public override ReadOnlyCollection<AuthenticationInfo> AuthenticationTypes
        {
            // A new read-only wrapper is made on each call; callers cannot add or remove entries,
            // but the wrapper reflects the same underlying list.
            get { return new ReadOnlyCollection<AuthenticationInfo>(authenticationList); }
        }

        /// <summary>
        /// Helper method for fetching the Guid for server type
        /// </summary>
        /// <returns>ServerTypeId Guid static instance getter</returns>
        public static Guid GetServerTypeId
        {
            get
            {
                // Parsed again on every read; the value must match the id hardcoded in the server
                // product, so it must not be changed here alone.
                return new Guid("3D4D610D-2A1B-4D1E-BF09-006F3EA50E0B");
            }
        }
    }

    /// <summary>
    /// MeltaLio product server type
    /// </summary>
    public class XPServerType : ServerType
    {
        private List<AuthenticationInfo> authenticationList;
        /// <summary>
        /// Constructor of XPServerType when authentication types and log in window labels are already localized
        /// </summary>
        /// <param name="name"></param>
        public XPServerType(string name) :
            base(name)
        {
            authenticationList = new List<AuthenticationInfo>();
            // XP offers Windows default, Windows account and Basic, with no External entry.
            authenticationList.Add(new AuthenticationWindowsDefault(LoginResources.UserLabelWindows, LoginResources.PasswordLabelWindows));
            authenticationList.Add(new AuthenticationWindows(LoginResources.UserLabelWindows, LoginResources.PasswordLabelWindows));
            authenticationList.Add(new AuthenticationBasic(LoginResources.UserLabelBasic, LoginResources.PasswordLabelBasic));
        }

        /// <summary>
        /// Server Type Guid
        /// </summary>
        public override Guid ServerTypeId
        {
            get
            {
                return GetServerTypeId;
            }
        }

        /// <summary>
        /// Default connection authentication - Windows authentication with specified Windows credentials
        /// </summary>
        public override ConnectionAuthenticationType DefaultAuthenticationType
        {
            // The default is Windows, which is among the entries added in the constructor.
            get { return Interfaces.ConnectionAuthenticationType.Windows; }
        }

        /// <summary>
        /// All connection authentication types
        /// </summary>
        /// <returns>Returns all connection authentication types</returns>
        public override ReadOnlyCollection<AuthenticationInfo> AuthenticationTypes
        {
            get { return new ReadOnlyCollection<AuthenticationInfo>(authenticationList); ; }
        }

        /// <summary>
        /// Helper method for fetching the Guid for server type
        /// </summary>
        /// <returns>ServerTypeId Guid static instance getter</returns>
        public static Guid GetServerTypeId
        {
            get
            {
                return new Guid("5D049AA5-ADB5-4A1C-8027-5B01734F5277");
            }
        }
    }

    /// <summary>
    /// Unknown server type
    /// </summary>
    public class UnknownServerType : ServerType
    {
        private List<AuthenticationInfo> authenticationList;
        /// <summary>
        /// Constructor of UnknownServerType
        /// </summary>
        public UnknownServerType() :
            base(string.Empty)
        {
            // Offers the three built-in types and no External entry, because no login plugin can
            // be tied to a server of unknown type.
            authenticationList = new List<AuthenticationInfo>();
            authenticationList.Add(new AuthenticationWindowsDefault(LoginResources.UserLabelWindows, LoginResources.PasswordLabelWindows));
            authenticationList.Add(new AuthenticationWindows(LoginResources.UserLabelWindows, LoginResources.PasswordLabelWindows));
            authenticationList.Add(new AuthenticationBasic(LoginResources.UserLabelBasic, LoginResources.PasswordLabelBasic));
        }

        /// <summary>
        /// Unknown server type Guid is Guid.Empty value
        /// </summary>
        public override Guid ServerTypeId
        {
            get
            {
                // Guid.Empty marks the unknown type, so it never equals either fixed server type
                // id.
                return Guid.Empty;
            }
        }

        /// <summary>
        /// No default connection authentication
        /// </summary>
        public override ConnectionAuthenticationType DefaultAuthenticationType
        {
            // NotSet leaves the choice of authentication to the caller, since there is no known
            // default.
            get { return Interfaces.ConnectionAuthenticationType.NotSet; }
        }

        /// <summary>
        /// All connection authentication types
        /// </summary>
        /// <returns>Returns all connection authentication types</returns>
        public override ReadOnlyCollection<AuthenticationInfo> AuthenticationTypes
        {
            get { return new ReadOnlyCollection<AuthenticationInfo>(authenticationList); }
        }
    }
}
