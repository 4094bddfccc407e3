namespace VideoOS.Mobile.Portable.Utilities
{
    public class SystemEnvironment
    {
        /// <summary>
        /// A single shared instance; the private constructor prevents others.
        /// </summary>
        public static SystemEnvironment Instance { get; } = new SystemEnvironment();

        private SystemEnvironment() { }

        /// <summary>
        /// Platform code that gives the OS version; while it is not set, the runtime's is used.
        /// </summary>
        public ISystemEnvironmentImplementer Implementer { private get; set; }

        public string OsVersion => Implementer?.OsVersion ?? System.Environment.OSVersion.ToString();
    }
}
