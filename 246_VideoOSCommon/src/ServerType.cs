using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace VideoOS.Common
{
    /// <summary>
    /// This class contains information regarding the server type.
    /// </summary>
    public abstract class ServerType : IServerType
    {
        /// <summary>
        /// Set once in the constructor. UnknownServerType passes an empty string.
        /// </summary>
        private string _serverTypeName;
        /// <summary>
        /// Unique Identifier for the server type.
        /// </summary>
        public abstract Guid ServerTypeId { get; }
        /// <summary>
        /// Returns the default authentication type.
        /// </summary>
        public abstract AuthenticationType DefaultAuthenticationType { get; }

        /// <summary>
        /// Returns the AuthenticationInfo that is supported by the Enterprise Server
        /// </summary>
        public abstract ReadOnlyCollection<AuthenticationInfo> AuthenticationTypes { get; }

        /// <summary>
        /// Initializes a new instance of the server type.
        /// </summary>
        /// <param name="serverTypeName">Server type name</param>
        protected ServerType(string serverTypeName)
        {
            _serverTypeName = serverTypeName;
        }

        /// <summary>
        /// Returns the name of the service type.
        /// </summary>
        public string ServerTypeName
        {
            get { return _serverTypeName; }
        }

        /// <summary>
        /// Returns the name of the service type.
        /// </summary>
        public override string ToString()
        {
            return ServerTypeName;
        }
    }

    /// <summary>
    /// This class contains information if the server type is a Corporate Server.
    /// </summary>
    public class CSServerType : ServerType
    {
        /// <summary>
        /// Constructs a login information object that contains information regarding the server type.
        /// </summary>
        /// <param name="name">Server Type Name</param>
        public CSServerType(string name) :
            base(name)
        {
            // The list is built per instance and is only exposed through a read-only wrapper.
            _authenticationTypes = new List<AuthenticationInfo>();
            // The order defines the order of sign-in choices a caller sees. WindowsDefault comes
            // first, matching DefaultAuthenticationType.
            _authenticationTypes.Add(new AuthenticationWindowsDefault(Properties.Resources.UserLabelWindows, Properties.Resources.PasswordLabelWindows));
            _authenticationTypes.Add(new AuthenticationWindows(Properties.Resources.UserLabelWindows, Properties.Resources.PasswordLabelWindows));
        }

        /// <summary>
        /// Returns the unique identifier for the service type.
        /// </summary>
        public override Guid ServerTypeId
        {
            get { return GetServerTypeId(); }
        }

        /// <summary>
        /// Returns the default authentication type
        /// </summary>
        public override AuthenticationType DefaultAuthenticationType
        {
            get { return AuthenticationType.WindowsDefault; }
        }

        /// <summary>
        /// Returns the AuthenticationInfo that is supported by the Enterprise Server
        /// </summary>
        public override ReadOnlyCollection<AuthenticationInfo> AuthenticationTypes
        {
            // Each call returns a new wrapper over the same list. Callers cannot modify it, but it
            // is not a snapshot.
            get { return new ReadOnlyCollection<AuthenticationInfo>(_authenticationTypes); }
        }

        private List<AuthenticationInfo> _authenticationTypes;

        /// <summary>
        /// Returns the unique identifier for the server type.
        /// </summary>
        public static Guid GetServerTypeId()
        {
            // A fixed id, so the static method and the instance property always agree and can be
            // compared without an instance.
            return new Guid("3D4D610D-2A1B-4D1E-BF09-006F3EA50E0B");
        }
    }

    /// <summary>
    /// This class contains information if the server type is an XPMediaSourceType.
    /// </summary>
    public class XPServerType : ServerType
    {
        /// <summary>
        /// Constructs a login information object that contains information regarding the server type.
        /// </summary>
        /// <param name="name">Server Type Name</param>
        public XPServerType(string name) :
            base(name)
        {
            _authenticationTypes = new List<AuthenticationInfo>();
            _authenticationTypes.Add(new AuthenticationWindowsDefault(Properties.Resources.UserLabelWindows, Properties.Resources.PasswordLabelWindows));
            // Offers WindowsDefault and Simple, but not plain Windows. The default is Simple even
            // though it is listed second.
            _authenticationTypes.Add(new AuthenticationSimple(Properties.Resources.UserLabelSimple, Properties.Resources.PasswordLabelSimple));
        }

        /// <summary>
        /// Returns the unique identifier for the service type.
        /// </summary>
        public override Guid ServerTypeId
        {
            get { return GetServerTypeId(); }
        }

        /// <summary>
        /// Returns the default authentication type
        /// </summary>
        public override AuthenticationType DefaultAuthenticationType
        {
            get { return AuthenticationType.Simple; }
        }

        /// <summary>
        /// Returns the AuthenticationInfo that is supported by the Enterprise Server
        /// </summary>
        public override ReadOnlyCollection<AuthenticationInfo> AuthenticationTypes
        {
            get { return new ReadOnlyCollection<AuthenticationInfo>(_authenticationTypes); }
        }

        private List<AuthenticationInfo> _authenticationTypes;

        /// <summary>
        /// Returns the unique identifier for the server type.
        /// </summary>
        public static Guid GetServerTypeId()
        {
            return new Guid("5D049AA5-ADB5-4A1C-8027-5B01734F5277");
        }
    }

    /// <summary>
    /// This class is a wild card for server types
    /// </summary>
    public class UnknownServerType : ServerType
    {
        /// <summary>
        /// Constructs a login information object that contains no server type information.
        /// </summary>
        public UnknownServerType() :
            base(string.Empty)
        {
            // The wild-card type offers every method listed in the other types.
            _authenticationTypes = new List<AuthenticationInfo>();
            _authenticationTypes.Add(new AuthenticationWindowsDefault(Properties.Resources.UserLabelWindows, Properties.Resources.PasswordLabelWindows));
            _authenticationTypes.Add(new AuthenticationWindows(Properties.Resources.UserLabelWindows, Properties.Resources.PasswordLabelWindows));
            _authenticationTypes.Add(new AuthenticationSimple(Properties.Resources.UserLabelSimple, Properties.Resources.PasswordLabelSimple));
        }

        /// <summary>
        /// Returns an Guid.Empty as the service type identifier.
        /// </summary>
        public override Guid ServerTypeId
        {
            // Guid.Empty marks an unknown type. Do not give a real server type this id.
            get { return Guid.Empty; }
        }

        /// <summary>
        /// Returns Unknown as the default authentication type
        /// </summary>
        public override AuthenticationType DefaultAuthenticationType
        {
            get { return AuthenticationType.Unknown; }
        }

        /// <summary>
        /// Returns the AuthenticationInfo that is supported by the Enterprise Server
        /// </summary>
        public override ReadOnlyCollection<AuthenticationInfo> AuthenticationTypes
        {
            get { return new ReadOnlyCollection<AuthenticationInfo>(_authenticationTypes); }
        }

        private List<AuthenticationInfo> _authenticationTypes;
    }
}
