namespace VideoOS.Common
{
    public class UnknownServerType : ServerType
    {
        private System.Collections.Generic.List<AuthenticationInfo> authenticationList;

        public UnknownServerType() : base(string.Empty)
        {
            authenticationList = new System.Collections.Generic.List<AuthenticationInfo>();
            // The order sets the order callers see in AuthenticationTypes; Windows default comes
            // first, then explicit Windows, then simple.
            authenticationList.Add(new AuthenticationWindowsDefault(VideoOS.Common.Integration.Properties.Resources.UserLabelWindows, VideoOS.Common.Integration.Properties.Resources.PasswordLabelWindows));
            authenticationList.Add(new AuthenticationWindows(VideoOS.Common.Integration.Properties.Resources.UserLabelWindows, VideoOS.Common.Integration.Properties.Resources.PasswordLabelWindows));
            authenticationList.Add(new AuthenticationSimple(VideoOS.Common.Integration.Properties.Resources.UserLabelSimple, VideoOS.Common.Integration.Properties.Resources.PasswordLabelSimple));
        }

        /// <summary>
        /// The empty Guid stands as the id of this fallback type, so it cannot collide with a real
        /// server type id.
        /// </summary>
        public override System.Guid ServerTypeId { get { return System.Guid.Empty; } }

        public override AuthenticationType DefaultAuthenticationType { get { return AuthenticationType.Unknown; } }

        public override System.Collections.ObjectModel.ReadOnlyCollection<AuthenticationInfo> AuthenticationTypes
        {
            // A new read-only wrapper is built on each call; it is a live view over the list, not
            // a copy, but callers cannot add or remove entries through it.
            get { return new System.Collections.ObjectModel.ReadOnlyCollection<AuthenticationInfo>(authenticationList); }
        }
    }
}
