namespace VideoOS.EventServer.Server
{
    abstract class AssemblyInfo
    {
        internal static int Major
        {
            get
            {
                return _version.FileMajorPart;
            }
        }
        internal static int Minor
        {
            get
            {
                return _version.FileMinorPart;
            }
        }
        internal static int Build
        {
            get
            {
                return _version.FileBuildPart;
            }
        }
        internal static int Revision
        {
            get
            {
                return _version.FilePrivatePart;
            }
        }
        internal static string Version
        {
            get
            {
                return $"{Major}.{Minor}.{Build}.{Revision}";
            }
        }

        internal static string CompareVersion
        {
            get
            {
                return $"{Major}.{Minor}.0.{Revision}";
            }
        }
        /// <summary>
        /// Reads the Win32 file version of this assembly's file on disk, not its assembly version,
        /// once per process.
        /// </summary>
        private readonly static System.Diagnostics.FileVersionInfo _version = System.Diagnostics.FileVersionInfo.GetVersionInfo(System.Reflection.Assembly.GetExecutingAssembly().Location);
    }
}
