using System;

namespace VideoOS.Common.Integration
{
    /// <summary>
    /// Contains descriptive version information about the Surveillance Common object.
    /// </summary>
    [Serializable]
    public partial class SCVersion : ICloneable, IComparable, IComparable<SCVersion>, IEquatable<SCVersion>
    {
        /// <summary>
        /// Gets or sets the major version number.
        /// </summary>
        public int Major { get; set; }

        /// <summary>
        /// Gets or sets the minor version number.
        /// </summary>
        public int Minor { get; set; }

        /// <summary>
        /// Gets or sets the revision suffix. This may be a build number or some other startag.
        /// </summary>
        public string Revision { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="SCVersion"/> class.
        /// </summary>
        public SCVersion()
        {
            // Revision starts as an empty string rather than null, so ToString and comparisons see
            // "" for a default version.
            Major = 0;
            Minor = 0;
            Revision = string.Empty;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SCVersion"/> class from a preformatted string.
        /// </summary>
        /// <param name="version">The version.</param>
        public SCVersion(string version)
        {
            // Parse reads the text; this constructor only copies the fields of the version it
            // returns.
            var v = Parse(version);
            Major = v.Major;
            Minor = v.Minor;
            Revision = v.Revision;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SCVersion"/> class by using a major and minor version number.
        /// </summary>
        /// <param name="major">Major version number.</param>
        /// <param name="minor">Minor version number.</param>
        public SCVersion(int major, int minor)
        {
            // Negative parts are refused; zero is accepted.
            if (major < 0)
                throw new ArgumentOutOfRangeException("major", "XXX");

            if (minor < 0)
                throw new ArgumentOutOfRangeException("minor", "ZZZ");
            // Revision stays null here, unlike in the parameterless constructor, and ToString then
            // prints only "Major.Minor".
            Major = major;
            Minor = minor;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SCVersion"/> class using three version numbers.
        /// </summary>
        /// <param name="major">Major version number.</param>
        /// <param name="minor">Minor version number.</param>
        /// <param name="revision">The build version number.</param>
        public SCVersion(int major, int minor, string revision)
        {
            // Revision is stored as given and may be null or empty.
            if (major < 0)
                throw new ArgumentOutOfRangeException("major", "XXX");

            if (minor < 0)
                throw new ArgumentOutOfRangeException("minor", "YYY");

            Major = major;
            Minor = minor;
            Revision = revision;
        }

        /// <summary>
        /// Makes a deep copy of a version object.
        /// </summary>
        /// <returns>Newly created <see cref="SCVersion"/> object as a deep copy of this <see cref="SCVersion"/> object.</returns>
        public object Clone()
        {
            // Revision is a string, so sharing the reference still leaves the copy fully
            // independent.
            return new SCVersion
            {
                Major = Major,
                Minor = Minor,
                Revision = Revision
            };
        }

        #region Generic and non-generic comparison functions

        /// <summary>
        /// Compares this <see cref="SCVersion"/> instance to a second <see cref="SCVersion"/> and
        /// returns an integer that indicates whether this instance precedes, follows, or occurs
        /// in the same position in the sort order as the second.
        /// </summary>
        /// <param name="other">The second version instance to compare with this instance.</param>
        /// <returns>
        /// A signed number indicating the relative values of the two instances.
        /// </returns>
        public int CompareTo(SCVersion other)
        {
            // A null argument sorts before every instance.
            if (other == null)
                return 1;

            // Major wins first, then Minor, and only then the revision text. Example: 2.0 follows
            // 1.9, and "a" equals "A".
            if (Major != other.Major)
            {
                if (Major > other.Major)
                    return 1;
                return -1;
            }
            if (Minor != other.Minor)
            {
                if (Minor > other.Minor)
                    return 1;
                return -1;
            }
            // Ordinal, case-insensitive compare; a null revision sorts before any non-null one.
            return String.Compare(Revision, other.Revision, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Compares this instance to a second <see cref="T:System.Object"/> and returns an integer that indicates whether this instance precedes, follows, or occurs in the same position in the sort order as the second.
        /// </summary>
        /// <param name="obj">The obj.</param>
        /// <returns>
        /// A signed number indicating the relative values of the two instances.
        /// </returns>
        public int CompareTo(object obj)
        {
            // Same order as the typed overload, but a non-null argument of another type throws
            // instead of comparing.
            if (obj == null)
                return 1;

            var v = obj as SCVersion;
            if (v == null)
                throw new ArgumentException("ABC");

            if (Major != v.Major)
            {
                if (Major > v.Major)
                    return 1;
                return -1;
            }
            if (Minor != v.Minor)
            {
                if (Minor > v.Minor)
                    return 1;
                return -1;
            }
            return String.Compare(Revision, v.Revision, StringComparison.OrdinalIgnoreCase);
        }

        #endregion

        #region Generic and non-generic equality functions

        /// <summary>
        /// Determines whether the specified <see cref="SCVersion"/> is equal to the current <see cref="SCVersion"/>.
        /// </summary>
        /// <param name="other">The SCVersion to compare with the current <see cref="SCVersion"/>.</param>
        /// <returns><c>true</c> if the specified <see cref="SCVersion"/> is equal to the current <see cref="SCVersion"/>; otherwise, <c>false</c>.</returns>
        public bool Equals(SCVersion other)
        {
            // Revision is compared case-sensitively here, so "a" and "A" are unequal even though
            // CompareTo returns 0 for them.
            if (other == null)
                return false;

            if (Major != other.Major)
                return false;
            if (Minor != other.Minor)
                return false;

            // A null Revision and an empty Revision are not equal.
            return Revision == other.Revision;
        }

        /// <summary>
        /// Determines whether the specified <see cref="T:System.Object"/> is equal to the current <see cref="T:System.Object"/>.
        /// </summary>
        /// <param name="obj">The <see cref="T:System.Object"/> to compare with the current <see cref="T:System.Object"/>.</param>
        /// <returns>
        ///   <c>true</c> if the specified <see cref="T:System.Object"/> is equal to the current <see cref="T:System.Object"/>; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object obj)
        {
            // Must stay in step with Equals(SCVersion) so both overloads agree.
            var v = obj as SCVersion;
            if (v == null)
                return false;

            if (Major != v.Major)
                return false;
            if (Minor != v.Minor)
                return false;

            return Revision == v.Revision;
        }

        #endregion

        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        /// <returns>
        /// A hash code for the current <see cref="T:System.Object"/>.
        /// </returns>
        public override int GetHashCode()
        {
            // Major's low 4 bits go in bits 28-31, Minor's low 8 bits in bits 20-27, and the
            // revision char sum's low 12 bits in bits 0-11. Example: 3.5 with "a" gives
            // 0x30500061.
            int hc = 0;

            hc |= (Major & 0x0f) << 28;
            hc |= (Minor & 0xff) << 20;

            int rev = 0;
            if (Revision != null)
            {
                for (int i = 0; i < Revision.Length; ++i)
                {
                    // The char sum respects the case-sensitive Equals: equal revisions always give
                    // the same sum.
                    rev += Revision[i];
                }
            }
            return hc | (rev & 0xfff);
        }

        /// <summary>
        /// Converts the value of the current <see cref="SCVersion"/> object to its equivalent <see cref="string"/> representation.
        /// </summary>
        /// <returns>A string representation of the value of the current <see cref="SCVersion"/> object.</returns>
        public override string ToString()
        {
            // No separator goes before Revision, so 1.2 with "b3" prints "1.2b3".
            return Major + "." + Minor + Revision;
        }

        #region Static members

        /// <summary>
        /// Reads a version as <see cref="ToString"/> writes it: "Major.Minor" and the revision after the
        /// minor number's digits, e.g. "1.2b3" is 1, 2 and "b3".
        /// </summary>
        /// <exception cref="FormatException">The text does not start with two numbers separated by a dot.</exception>
        public static SCVersion Parse(string version)
        {
            if (version == null)
                throw new ArgumentNullException(nameof(version));
            int dot = version.IndexOf('.');
            int end = dot + 1;
            while (end < version.Length && char.IsDigit(version[end]))
                end++;
            if (dot <= 0 || end == dot + 1)
                throw new FormatException("Not a version: " + version);
            return new SCVersion(int.Parse(version.Substring(0, dot), System.Globalization.CultureInfo.InvariantCulture),
                int.Parse(version.Substring(dot + 1, end - dot - 1), System.Globalization.CultureInfo.InvariantCulture),
                version.Substring(end));
        }

        /// <summary>
        /// Returns a value indicating if two <see cref="SCVersion"/> objects is identical.
        /// </summary>
        /// <param name="v1">The first object to compare.</param>
        /// <param name="v2">The second object to compare.</param>
        /// <returns><c>true</c> if <paramref name="v1"/> and <paramref name="v2"/> is identical; otherwise <c>false</c>.</returns>
        public static bool operator ==(SCVersion v1, SCVersion v2)
        {
            // The object cast stops this operator from calling itself recursively.
            if ((object)v1 == null)
                return (object)v2 == null;

            return v1.Equals(v2);
        }

        /// <summary>
        /// Returns a value indicating if two <see cref="SCVersion"/> objects is different.
        /// </summary>
        /// <param name="v1">The first object to compare.</param>
        /// <param name="v2">The second object to compare.</param>
        /// <returns><c>false</c> if <paramref name="v1"/> and <paramref name="v2"/> is identical; otherwise <c>true</c>.</returns>
        public static bool operator !=(SCVersion v1, SCVersion v2)
        {
            return !(v1 == v2);
        }

        /// <summary>
        /// Returns a value indicating whether the specified version object is less than another.
        /// </summary>
        /// <param name="v1">The first object to compare.</param>
        /// <param name="v2">The second object to compare.</param>
        /// <returns>true if v1 is less than v2; otherwise false.</returns>
        public static bool operator <(SCVersion v1, SCVersion v2)
        {
            // v1 == null goes through the overloaded ==, which is true only for a null reference;
            // a null v2 still compares as smallest.
            if (v1 == null)
                throw new ArgumentNullException("v1");
            return v1.CompareTo(v2) < 0;
        }

        /// <summary>
        /// Returns a value indicating whether the specified version object is less than or equal to another.
        /// </summary>
        /// <param name="v1">The first object to compare.</param>
        /// <param name="v2">The second object to compare.</param>
        /// <returns>true if v1 is less than or equal to v2; otherwise false.</returns>
        public static bool operator <=(SCVersion v1, SCVersion v2)
        {
            if (v1 == null)
                throw new ArgumentNullException("v1");
            return v1.CompareTo(v2) <= 0;
        }

        /// <summary>
        /// Returns a value indicating whether the specified version object is greater than another.
        /// </summary>
        /// <param name="v1">The first object to compare.</param>
        /// <param name="v2">The second object to compare.</param>
        /// <returns> true if v1 is greater than v2; otherwise false.</returns>
        public static bool operator >(SCVersion v1, SCVersion v2)
        {
            // The order is swapped, so a null v2 here throws ArgumentNullException naming "v1".
            return v2 < v1;
        }

        /// <summary>
        /// Returns a value indicating whether the specified version object is greater or equal than another.
        /// </summary>
        /// <param name="v1">The first object to compare.</param>
        /// <param name="v2">The second object to compare.</param>
        /// <returns> true if v1 is greater than v2; otherwise false.</returns>
        public static bool operator >=(SCVersion v1, SCVersion v2)
        {
            // The order is swapped, so a null v2 here throws ArgumentNullException naming "v1".
            return v2 <= v1;
        }

        #endregion
    }
}
