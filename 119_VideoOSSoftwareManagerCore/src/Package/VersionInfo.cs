using System;
using System.Globalization;

namespace VideoOS.SoftwareManager.Core.Package
{
    /// <summary>
    /// Version number containing up to four fields in the form: Major.Minor.Revision.Build
    /// </summary>
    public class VersionInfo
    {
        protected int _major;
        protected int _minor;
        protected string _revision;
        protected int _build;

        /// <summary>
        /// Initializes a new instance of the VersionInfo class.
        /// </summary>
        /// <param name="major">The major version number.</param>
        /// <param name="minor">The minor version.</param>
        /// <param name="revision">The revision. </param>
        /// <param name="build">The build.</param>
        public VersionInfo(int major, int minor, string revision, int build)
        {
            _major = major;
            _minor = minor;
            _revision = revision;
            _build = build;
        }

        /// <summary>
        /// Gets the value of the major component of the version number for the current VersionInfo object.
        /// </summary>
        /// <returns>The major version number.</returns>
        public int Major
        {
            get { return _major; }
        }

        /// <summary>
        /// Gets the value of the minor component of the version number for the current VersionInfo object.
        /// </summary>
        /// <returns>The minor version number.</returns>
        public int Minor
        {
            get { return _minor; }
        }

        /// <summary>
        /// Gets the value of the revision component of the version number for the current VersionInfo object.
        /// </summary>
        /// <returns>The revision version number.</returns>
        public string Revision
        {
            get { return _revision; }
        }

        /// <summary>
        /// Gets the value of the build component of the version number for the current VersionInfo object.
        /// </summary>
        /// <returns>The build version number.</returns>
        public int Build
        {
            get { return _build; }
        }

        /// <summary>
        /// Gets the value of the VersionInfo object as a string.
        /// </summary>
        /// <returns>The value of the currently selected VersionInfo object.</returns>
        public string VersionString
        {
            get
            {
                string version = Convert.ToString(_major);
                // A negative minor or build is left out of the string, so those fields can act as
                // "absent"; for example major 5, minor -1, build -1 with revision "" gives "5".
                if (_minor >= 0)
                {
                    version = version + "." + _minor.ToString(NumberFormatInfo.InvariantInfo);
                }
                version = version + _revision;
                if (_build >= 0)
                {
                    version = version + "." + _build.ToString(NumberFormatInfo.InvariantInfo);
                }

                return version;
            }
        }

        /// <summary>
        /// Compares fields in order major, minor, revision, build; revision compares ordinally as
        /// text, so "10" sorts before "9". Throws ArgumentNullException if either side is null.
        /// </summary>
        public static bool operator <(VersionInfo versionInfoX, VersionInfo versionInfoY)
        {
            Validate(versionInfoX, versionInfoY);

            if (versionInfoX.Major < versionInfoY.Major)
            {
                return true;
            }

            if (versionInfoX.Major > versionInfoY.Major)
            {
                return false;
            }

            if (versionInfoX.Minor < versionInfoY.Minor)
            {
                return true;
            }

            if (versionInfoX.Minor > versionInfoY.Minor)
            {
                return false;
            }

            // Ordinal comparison treats a null revision as less than any non-null one.
            if (string.Compare(versionInfoX.Revision, versionInfoY.Revision, StringComparison.Ordinal) < 0)
            {
                return true;
            }

            if (string.Compare(versionInfoX.Revision, versionInfoY.Revision, StringComparison.Ordinal) > 0)
            {
                return false;
            }

            if (versionInfoX.Build < versionInfoY.Build)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Both operands throw on null through the less-than operator.
        /// </summary>
        public static bool operator >(VersionInfo versionInfoX, VersionInfo versionInfoY)
        {
            bool result = versionInfoY < versionInfoX;
            return result;
        }

        /// <summary>
        /// Defined as "not less than", so it stays consistent with the less-than ordering rather
        /// than checking equality separately.
        /// </summary>
        public static bool operator >=(VersionInfo versionInfoX, VersionInfo versionInfoY)
        {
            bool result = !(versionInfoX < versionInfoY);
            return result;
        }

        public static bool operator <=(VersionInfo versionInfoX, VersionInfo versionInfoY)
        {
            bool result = !(versionInfoX > versionInfoY);
            return result;
        }

        public static void Compare()
        { }
        

        /// <summary>
        /// Two nulls are equal and exactly one null is unequal; only when both are non-null is
        /// equality derived from the ordering, so values equal in every field compare equal.
        /// </summary>
        public static bool operator ==(VersionInfo versionInfoX, VersionInfo versionInfoY)
        {
            if (versionInfoX is null && versionInfoY is null)
            {
                return true;
            }

            if (versionInfoX is null || versionInfoY is null)
            {
                return false;
            }

            return !(versionInfoX < versionInfoY) && !(versionInfoX > versionInfoY);
        }

        public static bool operator !=(VersionInfo versionInfoX, VersionInfo versionInfoY)
        {
            return !(versionInfoX == versionInfoY);
        }

        public override bool Equals(object obj)
        {
            // A non-VersionInfo argument becomes null and so is unequal to this instance.
            VersionInfo versionInfo = obj as VersionInfo;

            return this == versionInfo;
        }

        public override int GetHashCode()
        {
            // Hashes the formatted string; two values that format alike but compare unequal, such
            // as revisions "1" with build 2 versus revision "12" with build -1, share a hash,
            // which is allowed.
            return VersionString.GetHashCode();
        }

        private static void Validate(VersionInfo versionInfoX, VersionInfo versionInfoY)
        {
            if (versionInfoX is null)
            {
                throw new ArgumentNullException("versionInfoX");
            }

            if (versionInfoY is null)
            {
                throw new ArgumentNullException("versionInfoY");
            }
        }
    }
}
