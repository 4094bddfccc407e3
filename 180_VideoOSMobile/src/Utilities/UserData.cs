namespace VideoOS.Mobile.Utilities
{
    /// <summary>
    /// A member of a Windows or domain group, as PrincipalWrapper reads it.
    /// </summary>
    public class UserData
    {
        public string GroupSid { get; set; }

        public string Sid { get; set; }

        public string Name { get; set; }

        public string Email { get; set; }

        public string PhoneNumber { get; set; }
    }
}
