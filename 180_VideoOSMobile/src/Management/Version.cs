using System;
using System.Text.RegularExpressions;

namespace VideoOS.Mobile.Management
{
    /// <summary>
    /// A simple class to encapsulate version numbers. A version is typically 4 number values separated by dots,
    /// but this class could be used for any other version number patterns.
    /// </summary>
    public class Version
    {
        /// <summary>
        /// Probably the best constructor.
        /// </summary>
        /// <param name="major">First value</param>
        /// <param name="minor">Second value</param>
        /// <param name="build">Third value</param>
        /// <param name="revision">Fourth value</param>
        public Version(uint major, uint minor, uint build, uint revision)
        {
            Major = major;
            Minor = minor;
            Build = build;
            Revision = revision;
        }

        /// <summary>
        /// Default constructor will create an invalid version
        /// </summary>
        public Version()
        {
            InternalInit();
        }

        /// <summary>
        /// The array is sized from Fields.Max, so its slots follow the Fields order: major, minor,
        /// build, revision.
        /// </summary>
        private readonly uint[] _versions = new uint[(uint)Fields.Max];
        /// <summary>
        /// Major part of the version
        /// </summary>
        public uint Major
        {
            get { return _versions[(int)Fields.Major]; }
            set { _versions[(int)Fields.Major] = value; }
        }
        /// <summary>
        /// Minor part of the version
        /// </summary>
        public uint Minor
        {
            get { return _versions[(int)Fields.Minor]; }
            set { _versions[(int)Fields.Minor] = value; }
        }
        /// <summary>
        /// Build part of the version
        /// </summary>
        public uint Build
        {
            get { return _versions[(int)Fields.Build]; }
            set { _versions[(int)Fields.Build] = value; }
        }
        /// <summary>
        /// Revision part of the version
        /// </summary>
        public uint Revision
        {
            get { return _versions[(int)Fields.Revision]; }
            set { _versions[(int)Fields.Revision] = value; }
        }

        /// <summary>
        /// Character used as a separator between the different parts of a version string. Defaults to '.'
        /// </summary>
        public char Separator { get; set; } = '.';

        private void InternalInit()
        {
            Major = Minor = Build = Revision = 0;
        }

        /// <summary>
        /// Constructor initializing an instance of version from a version string. The format of the string can have
        /// 1-4 parts separated by the <see cref="Separator"/> character. Each part can be of any number of
        /// digits.
        /// </summary>
        public Version(string version)
        {
            // Parts that the string does not supply stay 0. For example, "5.1" becomes 5.1.0.0.
            InternalInit();
            InitFromVersionString(version);
        }

        /// <summary>
        /// Helper method to initialize parts of the version from a version string
        /// </summary>
        /// <param name="version">The string from which to parse and initialize the version</param>
        public void InitFromVersionString(string version)
        {
            var matches = VersionStringFilter.Matches(version);
            if (matches.Count > 0)
                version = matches[0].Value;

            // If there is no match, the whole string is split as it is. Separator is still the
            // default '.' here because the constructor calls this before any caller can change it.
            string[] split = version.Split(Separator);
            for (int i = 0; i < Math.Min((int)Fields.Max, split.Length); i++)
            {
                // This throws when a part is not numeric or does not fit in a uint. Parts beyond
                // the fourth are ignored.
                _versions[i] = Convert.ToUInt32(split[i]);
            }
        }

        /// <summary>
        /// The main magic that can create representations of version numbers in the
        /// formats we have seen.
        /// </summary>
        /// <returns>A string representation of the version</returns>
        public override string ToString()
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            sb.Append(Major).Append(Separator).Append(Minor).Append(Separator).Append(Build).Append(Separator).Append(Revision);
            return sb.ToString();
        }

        /// <summary>
        /// Static method to parse a version from a string.
        /// </summary>
        /// <param name="version">The string to parse from</param>
        /// <returns>A new Version object</returns>
        public static Version FromVersionString(string version)
        {
            return new Version(version);
        }

        /// <summary>
        /// Regex to find a real version like pattern in a string. 
        /// </summary>
        public static readonly Regex VersionStringFilter =
            new Regex(@"(\d{1,3}\.\d{1,2})(\.\d{1,6}(\.\d{1,2})?)?", RegexOptions.Compiled | RegexOptions.IgnoreCase);

        [Flags]
        private enum Fields
        {
            Major = 0,
            Minor = 1,
            Build = 2,
            Revision = 3,
            Max = 4
        }
    }
}
