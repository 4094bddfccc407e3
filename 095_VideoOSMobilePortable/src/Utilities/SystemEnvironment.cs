namespace VideoOS.Mobile.Portable.Utilities
{
    public class SystemEnvironment
    {
        /// <summary>
        /// A single shared instance; the private constructor prevents others.
        /// </summary>
        public static SystemEnvironment Instance { get; } = new SystemEnvironment();

        private SystemEnvironment() { }

        public string OsVersion => System.Environment.OSVersion.ToString();
    }
}
