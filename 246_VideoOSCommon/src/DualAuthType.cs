using System;
using System.Collections.Generic;
using VideoOS.Common.Properties;
using System.Collections.ObjectModel;

namespace VideoOS.Common
{
    /// <summary>
    /// Class for defining the specifial dual authentication server type.
    /// </summary>
    public class DualAuthType : ServerType
    {
        private List<AuthenticationInfo> authenticationList;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="name"></param>
        public DualAuthType(string name)
            : base(name)
        {
            authenticationList = new List<AuthenticationInfo>();
            // Windows login is added first, matching DefaultAuthenticationType.
            authenticationList.Add(new AuthenticationWindows(Resources.UserLabelWindows, Resources.PasswordLabelWindows));
            authenticationList.Add(new AuthenticationSimple(Resources.UserLabelSimple, Resources.PasswordLabelSimple));
        }

        /// <summary>
        /// ServerTypeId of the XP server type
        /// </summary>
        public override Guid ServerTypeId
        {
            // Shares the XP server type's identifier rather than this class's own GUID, so tools
            // matching on the ID connect to it as the main server.
            get { return XPServerType.GetServerTypeId(); }
        }

        /// <summary>
        /// Default AuthenticationType
        /// </summary>
        public override AuthenticationType DefaultAuthenticationType
        {
            get { return AuthenticationType.Windows; }
        }

        /// <summary>
        /// List of AuthenticationTypes for the server type.
        /// </summary>
        public override System.Collections.ObjectModel.ReadOnlyCollection<AuthenticationInfo> AuthenticationTypes
        {
            // Wraps the list in a new read-only view on each call; callers cannot add or remove
            // methods.
            get { return new ReadOnlyCollection<AuthenticationInfo>(authenticationList); }
        }

        /// <summary>
        /// Gets the server type GUID.
        /// </summary>
        /// <returns>GUID</returns>
        public static Guid GetServerTypeId()
        {
            // This GUID is never returned by ServerTypeId, which reports the XP server type's
            // identifier instead, so clients treat this type as that server.
            return new Guid("5980E5AA-06C0-4E1D-9D3D-1F5561475017");
        }

    }
}
