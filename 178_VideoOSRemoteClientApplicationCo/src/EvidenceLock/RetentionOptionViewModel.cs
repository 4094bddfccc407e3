using System;
using System.Globalization;

using VideoOS.RemoteClient.Application.Components.EvidenceLock.resources;
using VideoOS.Shared.ServerAPI;

using Interface = VideoOS.Shared.ServerAPI.Interface.ServerAPI;

namespace VideoOS.RemoteClient.Application.Components.EvidenceLock
{
    /// <summary>
    /// The RetentionOption viewmodel. Hides the underlying ServerAPI RetentionOption class and allows for addition
    /// of ViewModel-related properties.
    /// </summary>
    [System.Diagnostics.DebuggerDisplay("RetentionOptionType = {RetentionOptionType}, RetentionUnits = {RetentionUnits}")]
    public sealed class RetentionOptionViewModel : Shared.ServerAPI.Interface.ServerAPI.IRetentionOption, IEquatable<RetentionOptionViewModel>
    {
        /// <summary>
        /// Both fields are readonly and the interface setters throw, so an instance never changes.
        /// This keeps Equals and GetHashCode stable for use in sets, dictionaries and selection
        /// comparisons.
        /// </summary>
        private readonly RetentionOptionType _retentionOptionType;
        private readonly int _retentionUnits;

        /// <summary>
        /// Initializes a new instance of the <see cref="RetentionOptionViewModel"/> class.
        /// </summary>
        /// <param name="serverOption">The server option.</param>
        public RetentionOptionViewModel(RetentionOption serverOption)
            : this(serverOption.RetentionOptionType, serverOption.RetentionUnits)
        {
            // No statements
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RetentionOptionViewModel" /> class.
        /// </summary>
        public RetentionOptionViewModel(RetentionOptionType retentionOptionType, int retentionUnits)
        {
            _retentionOptionType = retentionOptionType;
            // UserDefined always gets -1 units, whatever the server sends. For example,
            // (UserDefined, 5) equals the static UserDefined instance.
            _retentionUnits = retentionOptionType == RetentionOptionType.UserDefined
                                                         ? -1
                                                         : retentionUnits;
        }

        /// <summary>
        /// Gets the user defined retention option
        /// </summary>
        public static readonly RetentionOptionViewModel UserDefined = new RetentionOptionViewModel(RetentionOptionType.UserDefined, -1);

        /// <summary>
        /// Gets the <see cref="RetentionOptionType" /> of this <see cref="RetentionOptionViewModel" />.
        /// </summary>
        public RetentionOptionType RetentionOptionType
        {
            get { return _retentionOptionType; }
        }

        /// <summary>
        /// Gets the retention units of this <see cref="RetentionOptionViewModel" />.
        /// </summary>
        public int RetentionUnits
        {
            get { return _retentionUnits; }
        }

        /// <summary>
        /// Gets the disply text for this <see cref="RetentionOptionViewModel" />.
        /// </summary>
        public string DisplayText
        {
            get
            {
                // Every branch passes RetentionUnits. Format strings without a placeholder, such
                // as the indefinite and user-defined texts, simply ignore it. Types not listed
                // fall to the unused text.
                switch (RetentionOptionType)
                {
                    case RetentionOptionType.Days:
                        return String.Format(CultureInfo.CurrentUICulture, Strings.EvidenceLockRetentionOptionDays, RetentionUnits);
                    case RetentionOptionType.Indefinite:
                        return String.Format(CultureInfo.CurrentUICulture, Strings.EvidenceLockRetentionOptionIndefinite, RetentionUnits);
                    case RetentionOptionType.Months:
                        return String.Format(CultureInfo.CurrentUICulture, Strings.EvidenceLockRetentionOptionMonths, RetentionUnits);
                    case RetentionOptionType.UserDefined:
                        return String.Format(CultureInfo.CurrentUICulture, Strings.EvidenceLockRetentionOptionUserDefined, RetentionUnits);
                    case RetentionOptionType.Weeks:
                        return String.Format(CultureInfo.CurrentUICulture, Strings.EvidenceLockRetentionOptionWeeks, RetentionUnits);
                    case RetentionOptionType.Years:
                        return String.Format(CultureInfo.CurrentUICulture, Strings.EvidenceLockRetentionOptionYears, RetentionUnits);
                    default:
                        return String.Format(CultureInfo.CurrentUICulture, Strings.EvidenceLockRetentionOptionUnused, RetentionUnits);
                }
            }
        }

        /// <summary>
        /// Determines if another <see cref="RetentionOption"/> is equal to this <see cref="RetentionOptionViewModel"/>.
        /// </summary>
        /// <param name="other">The <see cref="RetentionOptionViewModel"/> to compare against.</param>
        /// <returns>A value indicating whether the <see cref="RetentionOptionViewModel"/>s are equal.</returns>
        public bool Equals(RetentionOptionViewModel other)
        {
            // Value equality on type and units. For example, (NumberOfDays, 7) equals another
            // (NumberOfDays, 7) but not (NumberOfWeeks, 1). A null argument gives false.
            return !ReferenceEquals(other, null) &&
                   RetentionOptionType == other.RetentionOptionType &&
                   RetentionUnits == other.RetentionUnits;
        }

        /// <summary>
        /// Determines whether the specified <see cref="System.Object" />, is equal to this instance.
        /// </summary>
        /// <param name="obj">The <see cref="System.Object" /> to compare with this instance.</param>
        /// <returns>
        /// <c>true</c> if the specified <see cref="System.Object" /> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object obj)
        {
            // The class is sealed, so the cast only succeeds for this exact type.
            var other = obj as RetentionOptionViewModel;

            if (other == null)
            {
                return false;
            }

            return Equals(other);
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>
        /// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.
        /// </returns>
        public override int GetHashCode()
        {
            // Built from the same two fields Equals compares, so equal instances always share a
            // hash code.
            return RetentionOptionType.GetHashCode() ^ RetentionUnits.GetHashCode();
        }

        /// <summary>
        /// Determines whether the two <see cref="RetentionOptionViewModel"/> instances are equal.
        /// </summary>
        /// <param name="first">The first <see cref="RetentionOptionViewModel"/> to evaluate.</param>
        /// <param name="second">The second <see cref="RetentionOptionViewModel"/> to evaluate.</param>
        /// <returns>A value indicating if the two <see cref="RetentionOptionViewModel"/> instances are equal.</returns>
        public static bool operator ==(RetentionOptionViewModel first, RetentionOptionViewModel second)
        {
            // Checking reference equality first makes two nulls equal, and keeps Equals from ever
            // being called on a null first operand.
            if (ReferenceEquals(first, second))
            {
                return true;
            }

            if (ReferenceEquals(first, null) || ReferenceEquals(second, null))
            {
                return false;
            }

            return first.Equals(second);
        }

        /// <summary>
        /// Determine whether the two <see cref="RetentionOptionViewModel" /> instances are not equal.
        /// </summary>
        /// <param name="first">The first <see cref="RetentionOptionViewModel"/> to evaluate.</param>
        /// <param name="second">The second <see cref="RetentionOptionViewModel"/> to evaluate.</param>
        /// <returns>A value indicating if the two <see cref="RetentionOptionViewModel"/> instances are NOT equal.</returns>
        public static bool operator !=(RetentionOptionViewModel first, RetentionOptionViewModel second)
        {
            // Mirrors operator == so that a != b is always the negation of a == b, including for
            // null operands.
            if (ReferenceEquals(first, second))
            {
                return false;
            }

            if (ReferenceEquals(first, null) || ReferenceEquals(second, null))
            {
                return true;
            }

            return !first.Equals(second);
        }

        /// <summary>
        /// Maps the local enum names to the interface enum, for example NumberOfDays to Days. Any
        /// value not listed becomes Unknown.
        /// </summary>
        Interface.RetentionOptionType Shared.ServerAPI.Interface.ServerAPI.IRetentionOption.RetentionOptionType
        {
            get
            {
                switch (RetentionOptionType)
                {
                    case RetentionOptionType.Days:
                        return Interface.RetentionOptionType.Days;
                    case RetentionOptionType.Indefinite:
                        return Interface.RetentionOptionType.Indefinite;
                    case RetentionOptionType.Months:
                        return Interface.RetentionOptionType.Months;
                    case RetentionOptionType.UserDefined:
                        return Interface.RetentionOptionType.UserDefined;
                    case RetentionOptionType.Weeks:
                        return Interface.RetentionOptionType.Weeks;
                    case RetentionOptionType.Years:
                        return Interface.RetentionOptionType.Years;
                    default:
                        return Interface.RetentionOptionType.Unused;
                }
            }
            set
            {
                // Setting through the interface is rejected because the view model is immutable.
                throw new NotSupportedException();
            }
        }

        int Shared.ServerAPI.Interface.ServerAPI.IRetentionOption.RetentionUnits
        {
            get { return RetentionUnits; }
            // Setting through the interface is rejected because the view model is immutable.
            set { throw new NotSupportedException(); }
        }
    }
}
