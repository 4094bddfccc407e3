/*
 * Plain data holder pairing an object and action name with a role and a time profile, flagging
 * default profiles.
 */
namespace VideoOS.Management.Server
{
    internal class AccessControlTimeProfileObjectEntry
    {
        public string ObjectId { get; set; }

        public string ActionName { get; set; }

        public string TimeProfileId { get; set; }

        public bool IsDefaultTimeProfile { get; set; }

        public string RoleId { get; set; }
    }
}
