namespace VideoOS.Platform.Util.ImageServer
{
    /// <summary>
    /// Holds the kinds of user and group ids.
    /// </summary>
    public static class UserIdType
    {
        /// <summary>
        /// The kind of a user or group id.
        /// </summary>
        public enum UserIDType
        {
            InvalidIdentity = 0,
            UnknownIdentityType = 1,
            WindowsUser = 2,
            WindowsGroup = 3,
            Role = 4,
            BasicUser = 5
        }

        /// <summary>
        /// Ids for users that have no Windows SID. They use the same form as the event server's
        /// internal ids: "B-" followed by the user name.
        /// </summary>
        public static class InternalSID
        {
            private const string Prefix = "B-";

            /// <summary>
            /// The internal id of a user name, e.g. "alice" gives "B-alice".
            /// </summary>
            public static string CreateInternalSID(string userName)
            {
                if (userName == null)
                    throw new System.ArgumentNullException("userName");
                return Prefix + userName;
            }
        }
    }
}
