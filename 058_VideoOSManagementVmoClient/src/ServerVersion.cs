using System;
using System.Globalization;
using VideoOS.Management.VmoClient.Properties;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// Represents a VideoOS Server version.
    /// </summary>
    public sealed class ServerVersion : ICloneable, IComparable, IComparable<ServerVersion>, IEquatable<ServerVersion>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ServerVersion"/> class.
        /// </summary>
        /// <param name="version">String version of version</param>
        /// <exception cref="System.ArgumentException"><paramref name="version"/> cannot be null or empty.</exception>
        public ServerVersion(string version)
        {
            if (String.IsNullOrEmpty(version))
            {
                throw new ArgumentException("Version is null or empty");
            }

            // An empty string is rejected above rather than in Parse, which accepts empty input
            // and then fails on its part count.
            var serverVersion = Parse(version);
            Major = serverVersion.Major;
            Revision = serverVersion.Revision;
            Minor = serverVersion.Minor;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ServerVersion"/> class.
        /// </summary>
        /// <param name="version">Initialized the new version object with the same values as the specified <see cref="System.Version"/> object.</param>
        /// <exception cref="System.ArgumentNullException"><para><paramref name="version"/> cannot be null.</para></exception>
        public ServerVersion(Version version)
        {
            if (version == null)
            {
                throw new ArgumentNullException("version");
            }

            Major = version.Major;
            Revision = version.Revision >= 0 ? version.Revision : Math.Max(version.Build, 0);
            Minor = version.Minor;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ServerVersion"/> class.
        /// </summary>
        public ServerVersion()
        {
            Major = 0;
            Minor = 0;
            Revision = 0;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ServerVersion"/> class.
        /// </summary>
        /// <param name="major">Major part of version</param>
        /// <param name="minor">Minor part of version</param>
        /// <exception cref="System.ArgumentOutOfRangeException">
        /// <para><paramref name="major"/> cannot be smaller than 0.</para>
        /// <para>- or -</para>
        /// <para><paramref name="minor"/> cannot be smaller than 0.</para>
        /// </exception>
        public ServerVersion(int major, int minor)
        {
            if (major < 0)
            {
                throw new ArgumentOutOfRangeException("major", Resources.ArgumentOutOfRangeVersion);
            }

            if (minor < 0)
            {
                throw new ArgumentOutOfRangeException("minor", Resources.ArgumentOutOfRangeVersion);
            }

            Major = major;
            Minor = minor;
            Revision = 0;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ServerVersion"/> class.
        /// </summary>
        /// <param name="major">Major part of version</param>
        /// <param name="minor">Minor part of version</param>
        /// <param name="revision">Revision part of version</param>
        /// <exception cref="System.ArgumentOutOfRangeException">
        /// <para><paramref name="major"/> cannot be smaller than 0.</para>
        /// <para>- or -</para>
        /// <para><paramref name="minor"/> cannot be smaller than 0.</para>
        /// <para>- or -</para>
        /// <para><paramref name="revision"/> cannot be smaller than 0.</para>
        /// </exception>
        public ServerVersion(int major, int minor, int revision)
            : this(major, minor)
        {
            if (revision < 0)
            {
                throw new ArgumentOutOfRangeException("revision", Resources.ArgumentOutOfRangeVersion);
            }

            Revision = revision;
        }

        #region Version properties

        /// <summary>
        /// Gets the major version number of the VideoOS Server.
        /// </summary>
        /// <value>
        /// An <see langref="int" /> representing the major version number of the VideoOS Server.
        /// </value>
        public int Major { get; private set; }
        /// <summary>
        /// Gets the minor version number of the VideoOS Server.
        /// </summary>
        /// <value>
        /// An <see langref="int" /> representing the minor version number of the VideoOS Server.
        /// </value>
        public int Minor { get; private set; }
        /// <summary>
        /// Gets the revision number of the VideoOS Server.
        /// </summary>
        /// <value>
        /// An <see langref="int" /> representing the revision number of the VideoOS Server.
        /// </value>
        public int Revision { get; private set; }

        #endregion

        #region ICloneable Members

        /// <summary>
        /// Creates a copy of the current <see cref="ServerVersion"/> object.
        /// </summary>
        /// <returns>A copy of the current <see cref="ServerVersion" /></returns>
        public object Clone()
        {
            return new ServerVersion { Major = Major, Minor = Minor, Revision = Revision };
        }

        #endregion

        #region IComparable Members

        /// <summary>
        /// Compares this <see cref="ServerVersion" /> to the specified object.
        /// </summary>
        /// <returns>
        ///   <para>Less than zero.</para> This <see cref="ServerVersion" /> is
        ///   not the same as obj. this <see cref="ServerVersion" /> is less than obj.
        ///   <para>Zero.</para> this <see cref="ServerVersion" /> is the same as
        ///   obj, or the value of this <see cref="ServerVersion" /> is undefined
        ///   and cannot be compared.
        ///   <para>Greater than zero.</para> this <see cref="ServerVersion" /> is
        ///   not the same as obj, or the value of this <see cref="ServerVersion" />
        ///   is undefined and cannot be compared.</returns>
        /// <param name="obj">The object to be compared to this <see cref="ServerVersion" />.</param>
        public int CompareTo(object obj)
        {
            if (obj == null) { return 1; }
            ServerVersion other = obj as ServerVersion;
            if (other == null)
            {
                throw new ArgumentException(Resources.ArgumentExceptionMustBeServerVersion);
            }
            return CompareTo(other);
        }

        #endregion

        #region IComparable<ServerVersion> Members

        /// <summary>
        /// Compares this <see cref="ServerVersion" /> to the specified <see cref="ServerVersion" />.
        /// </summary>
        /// <returns>
        ///   <para>Less than zero.</para> This <see cref="ServerVersion" /> is
        ///   not the same as <paramref name="other" />. this <see cref="ServerVersion" /> is less than <paramref name="other" />.
        ///   <para>Zero.</para> this <see cref="ServerVersion" /> is the same as
        ///   <paramref name="other" />.
        ///   <para>Greater than zero.</para> this <see cref="ServerVersion" /> is
        ///   not the same as <paramref name="other" />.</returns>
        /// <param name="other">The version to be compared to this <see cref="ServerVersion" />.</param>
        public int CompareTo(ServerVersion other)
        {
            // Comparison goes through the Version property, so the order is Major, then Minor,
            // then Revision. A null other counts as smaller.
            return other == null ? 1 : Version.CompareTo(other.Version);
        }

        #endregion

        #region IEquatable<ServerVersion> Members

        /// <summary>
        /// Tests whether this <see cref="ServerVersion" /> instance is the same as the specified <see cref="System.Object" />.
        /// </summary>
        /// <param name="obj">Object that will be compared to this <see cref="ServerVersion" /> instance.</param>
        /// <returns><lang langref="true" /> if <paramref name="obj" /> is not a <lang langref="null" /> reference
        /// and is the same as this <see cref="ServerVersion" /> instance;
        /// otherwise, <lang langref="false" />.</returns>
        public override bool Equals(object obj)
        {
            ServerVersion other = obj as ServerVersion;
            if (other == null)
            {
                return false;
            }
            return Version.Equals(other.Version);
        }

        /// <summary>
        /// Tests whether this <see cref="ServerVersion" /> instance is the same as the specified <see cref="ServerVersion" /> instance.
        /// </summary>
        /// <param name="other">The <see cref="ServerVersion" /> to compare to this <see cref="ServerVersion" /> instance.</param>
        /// <returns><lang langref="true" /> if <paramref name="other" /> is not a <lang langref="null" /> reference
        /// and is the same as this <see cref="ServerVersion" />  instance;
        /// otherwise, <lang langref="false" />.</returns>
        public bool Equals(ServerVersion other)
        {
            return other != null && Version.Equals(other.Version);
        }

        #endregion

        /// <summary>
        /// Return a hash code for this instance.
        /// </summary>
        /// <returns>A hash code for the current ServerVersion.</returns>
        public override int GetHashCode()
        {
            int accumulator = 0;

            // Only the low 4 bits of Major, 8 bits of Minor and 12 bits of Revision are kept, so
            // different versions can collide. For example 16.0.0 and 0.0.0 both give 0.
            accumulator |= (Major & 0x0F) << 28;
            accumulator |= (Minor & 0xFF) << 20;
            accumulator |= (Revision & 0xFFF);

            return accumulator;
        }

        #region Comparer statics
        /// <summary>
        /// Compares the two specific values for equal.
        /// </summary>
        /// <param name="v1">The v1.</param>
        /// <param name="v2">The v2.</param>
        public static bool operator ==(ServerVersion v1, ServerVersion v2)
        {
            if ((object)v1 == null)
            {
                return (object)v2 == null;
            }
            return v1.Equals(v2);
        }

        /// <summary>
        /// Compares the two specific values for not equal.
        /// </summary>
        /// <param name="v1">The v1.</param>
        /// <param name="v2">The v2.</param>
        public static bool operator !=(ServerVersion v1, ServerVersion v2)
        {
            return !(v1 == v2);
        }
        /// <summary>
        /// Compares the two specific values for "is less".
        /// </summary>
        /// <param name="v1">The v1.</param>
        /// <param name="v2">The v2.</param>
        public static bool operator <(ServerVersion v1, ServerVersion v2)
        {
            // Only v1 is checked. A null v2 is allowed and compares as smaller.
            if (v1 == null)
            {
                throw new ArgumentNullException("v1");
            }
            return v1.CompareTo(v2) < 0;
        }
        /// <summary>
        /// Compares the two specific values for "is less or equal".
        /// </summary>
        /// <param name="v1">The v1.</param>
        /// <param name="v2">The v2.</param>
        public static bool operator <=(ServerVersion v1, ServerVersion v2)
        {
            if (v1 == null)
            {
                throw new ArgumentNullException("v1");
            }
            return v1.CompareTo(v2) <= 0;
        }
        /// <summary>
        /// Compares the two specific values for "is greater".
        /// </summary>
        /// <param name="v1">The v1.</param>
        /// <param name="v2">The v2.</param>
        public static bool operator >(ServerVersion v1, ServerVersion v2)
        {
            // The operands are swapped and delegated, so with this operator a null right-hand
            // operand is the one that throws.
            return v2 < v1;
        }
        /// <summary>
        /// Compares the two specific values for "is greater or equal".
        /// </summary>
        /// <param name="v1">The v1.</param>
        /// <param name="v2">The v2.</param>
        public static bool operator >=(ServerVersion v1, ServerVersion v2)
        {
            return v2 <= v1;
        }

        #endregion

        /// <summary>
        /// Represents the servers version as a <see cref="System.Version"/>.
        /// </summary>
        public Version Version
        {
            get
            {
                // Revision is placed in the fourth component and the third is always 0, so 12.1.3
                // becomes System.Version 12.1.0.3. Equality and ordering use this value.
                return new Version(Major, Minor, 0, Revision);
            }
        }

        /// <summary>
        /// Cast function to a <see cref="System.Version"/>.
        /// </summary>
        /// <param name="version">The version object to cast.</param>
        /// <returns>The cast <see cref="System.Version"/> object.</returns>
        public static explicit operator Version(ServerVersion version)
        {
            if (version == null)
            {
                throw new ArgumentNullException("version");
            }

            return new Version(version.Major, version.Minor, 0, version.Revision);
        }

        /// <summary>
        /// Converts the value of the version to its equivalent string representation.
        /// </summary>
        /// <returns>
        /// The string representation of the values of the major, minor, and revision, as depicted in the following format.
        /// </returns>
        public override string ToString()
        {
            return Major + "." + Minor + "." + Revision;
        }

        /// <summary>
        /// Converts the specified string representation to a <see cref="ServerVersion"/> object.
        /// </summary>
        /// <param name="input">The input.</param>
        /// <exception cref="ArgumentNullException">
        /// <para><paramref name="input"/> cannot be null.</para>
        /// </exception>
        /// <exception cref="ArgumentOutOfRangeException">
        /// <para><paramref name="input"/> is not a correct version format (major.minor.revision).</para>
        /// </exception>
        public static ServerVersion Parse(string input)
        {
            if (input == null)
            {
                throw new ArgumentNullException("input");
            }
            string[] sv = input.Split('.');
            // Three parts are read as major.minor.revision. With four parts the third is skipped
            // and the fourth becomes the revision, matching the Version property's layout.
            // Non-numeric parts make int.Parse throw FormatException.
            if (sv.Length > 4 || sv.Length < 3)
            {
                throw new ArgumentOutOfRangeException("input");
            }
            if (sv.Length > 3)
            {
                return new ServerVersion(
                    int.Parse(sv[0], CultureInfo.InvariantCulture),
                    int.Parse(sv[1], CultureInfo.InvariantCulture),
                    int.Parse(sv[3], CultureInfo.InvariantCulture));
            }
            else
            {
                return new ServerVersion(
                    int.Parse(sv[0], CultureInfo.InvariantCulture),
                    int.Parse(sv[1], CultureInfo.InvariantCulture),
                    int.Parse(sv[2], CultureInfo.InvariantCulture));
            }
        }

        /// <summary>
        /// Gets the display version ('12.1a', etc.) of the current version.
        /// </summary>
        /// <value>The display version.</value>
        public string DisplayVersion
        {
            get
            {
                return GetDisplayVersion(this);
            }
        }

        private static string GetRevisionLetter(Version version)
        {
            // Revisions 1 to 25 map to letters through the character code Revision + 96: 1 gives
            // 'a' and 2 gives 'b'. Revision 0 gives no letter.
            if (version.Revision == 0)
            {
                return string.Empty;
            }
            if (version.Revision >= 0 && version.Revision <= 25)
            {
                return Convert.ToChar(version.Revision + 96).ToString(CultureInfo.InvariantCulture);
            }

            // A revision outside 0 to 25 is shown as a text suffix instead of a letter.
            return string.Format(CultureInfo.InvariantCulture, " (Rev {0})", version.Revision);
        }

        /// <summary>
        /// Gets the display version ('12.1a', etc.) of the version.
        /// </summary>
        /// <param name="version">The version.</param>
        /// <returns>The display version.</returns>
        /// <exception cref="System.ArgumentNullException"><paramref name="version"/> cannot be null.</exception>
        public static string GetDisplayVersion(ServerVersion version)
        {
            if (version == null)
            {
                throw new ArgumentNullException("version");
            }

            return GetDisplayVersion(version.Version);
        }

        /// <summary>
        /// Gets the display version ('12.1a', etc.) of the version.
        /// </summary>
        /// <param name="version">The version.</param>
        /// <returns>The display version.</returns>
        /// <exception cref="System.ArgumentNullException"><paramref name="version"/> cannot be null.</exception>
        public static string GetDisplayVersion(Version version)
        {
            if (version == null)
            {
                throw new ArgumentNullException("version");
            }

            // Only the all-zero version gets the special resource string. Any other version goes
            // through the format below.
            if (version == new Version(0, 0, 0, 0))
            {
                return Resources.ZeroVersionString;
            }

            string displayVersion;
            // Versions before 12 store the minor number one higher than the displayed one. For
            // example 11.2.1 displays as 11.1a.
            if (version.Major >= 12)
            {
                displayVersion = string.Format(CultureInfo.InvariantCulture, Resources.DisplayVersionString, version.Major, version.Minor, GetRevisionLetter(version));
            }
            else
            {
                displayVersion = string.Format(CultureInfo.InvariantCulture, Resources.DisplayVersionString, version.Major, version.Minor - 1, GetRevisionLetter(version));
            }

            return displayVersion;
        }
    }
}
