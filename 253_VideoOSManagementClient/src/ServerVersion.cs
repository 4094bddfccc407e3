/*
 * Holds a three-part server version and orders it through System.Version, so comparisons run on
 * major, then minor, then revision.
 */
using System;

namespace VideoOS.Management.Client
{
    /// <summary>
    /// The version of the management server, compared by major, minor and revision; no version
    /// (null) is lower than any version.
    /// </summary>
    public sealed class ServerVersion : IComparable<ServerVersion>
    {
        /// <summary>
        /// Revision defaults to 0, so new ServerVersion(3, 1) compares equal to 3.1.0.
        /// </summary>
        public ServerVersion(int major, int minor)
            : this(major, minor, 0)
        {
        }

        public ServerVersion(int major, int minor, int revision)
        {
            Major = major;
            Minor = minor;
            Revision = revision;
        }

        public int Major { get; private set; }

        public int Minor { get; private set; }

        public int Revision { get; private set; }

        public int CompareTo(ServerVersion other)
        {
            // Worked example: comparing 2.1.5 with 2.3.0, major 2 ties, so minor decides, and 1 <
            // 3 gives a negative result. The Version constructor throws
            // ArgumentOutOfRangeException if any part is negative.
            return other == null ? 1 : new Version(Major, Minor, Revision).CompareTo(new Version(other.Major, other.Minor, other.Revision));
        }

        public static bool operator <=(ServerVersion v1, ServerVersion v2)
        {
            if (v1 == null)
            {
                // A null right operand counts as lower, so v1 <= null is false for any non-null
                // v1. A null left operand throws instead of being compared.
                throw new ArgumentNullException("v1");
            }
            return v1.CompareTo(v2) <= 0;
        }

        public static bool operator >=(ServerVersion v1, ServerVersion v2)
        {
            // The operands are swapped, so a null v2 becomes the left operand of <= and throws.
            return v2 <= v1;
        }

        public override string ToString()
        {
            return string.Format("{0}.{1}.{2}", Major, Minor, Revision);
        }
    }
}
