using VideoOS.Common.Interfaces;

namespace VideoOS.Common.Integration
{
    /// <summary>
    /// Query information about security groups members
    /// </summary>
    public class Membership
    {
        ///<summary>
        /// Container with security role, user info etc. Only present for groups in active directory
        /// or groups with standard users. For user defined users this wil not be present.
        ///</summary>
        public string Container { get; private set; }

        ///<summary>
        /// Microsoft definition of a Security ID.
        /// Unique ID for both groups and user. This is a link between security group and security member.
        ///</summary>
        public string MemberSid { get; private set; }

        /// <summary>
        /// Initialize membership object
        /// </summary>
        /// <param name="container"></param>
        /// <param name="memberSid"></param>
        public Membership(string container, string memberSid)
        {
            // Both values are kept as given. Container may be null for users defined in the system
            // itself, and MemberSid links a member to its group.
            Container = container;
            MemberSid = memberSid;
        }
    }
}
