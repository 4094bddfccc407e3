/*
 * Represents one evidence lock retention choice as an immutable value: a type such as days or
 * years plus a unit count, with localized display text. Equality, hashing and the == and !=
 * operators all compare the type and the units. Two instances built separately from the same
 * server option therefore match. The constructor gives every user-defined option units of -1,
 * matching the shared UserDefined instance. The explicit IRetentionOption members expose the same
 * data under the interface's own enum type and reject writes.
 */
using System;
using System.Diagnostics;
using System.Globalization;

using VideoOS.RemoteClient.Application.UI.GlobalTools.resources;
using VideoOS.Shared.ServerAPI;

namespace VideoOS.RemoteClient.Application.UI.GlobalTools.EvidenceLock
{
    [DebuggerDisplay("RetentionOptionType = {RetentionOptionType}, RetentionUnits = {RetentionUnits}")]
    public sealed class RetentionOptionViewModel : VideoOS.Shared.ServerAPI.Interface.ServerAPI.IRetentionOption,
                                                   IEquatable<RetentionOptionViewModel>
    {
        /// <summary>
        /// Shared instance for the user-defined choice. Because the constructor forces units to -1
        /// for this type, every user-defined instance compares equal to it. For example, new
        /// RetentionOptionViewModel(RetentionOptionType.UserDefined, 5) == UserDefined is true.
        /// </summary>
        public static readonly RetentionOptionViewModel UserDefined = new RetentionOptionViewModel(RetentionOptionType.UserDefined, -1);

        private readonly RetentionOptionType _retentionOptionType;
        private readonly int _retentionUnits;

        /// <summary>
        /// Copies the type and units from a server option, so the -1 rule for user-defined options
        /// applies here too.
        /// </summary>
        public RetentionOptionViewModel(RetentionOption serverOption)
            : this(serverOption.RetentionOptionType, serverOption.RetentionUnits)
        {
        }

        public RetentionOptionViewModel(RetentionOptionType retentionOptionType, int retentionUnits)
        {
            _retentionOptionType = retentionOptionType;
            // For UserDefined the units passed in are dropped, so equality and hashing never see
            // them.
            _retentionUnits = retentionOptionType == RetentionOptionType.UserDefined
                                  ? -1
                                  : retentionUnits;
        }

        public RetentionOptionType RetentionOptionType => _retentionOptionType;

        public int RetentionUnits => _retentionUnits;

        /// <summary>
        /// Builds the label from the type. Days, weeks, months and years pick a singular or plural
        /// format by count. Indefinite and UserDefined use their own formats, and any other type
        /// falls back to the unused format. Every format receives RetentionUnits as its argument.
        /// </summary>
        public string DisplayText
        {
            get
            {
                switch (RetentionOptionType)
                {
                    case RetentionOptionType.Days:
                        return HandlePluralText(Strings.EvidenceLockRetentionOptionDay, Strings.EvidenceLockRetentionOptionDays, RetentionUnits);

                    case RetentionOptionType.Indefinite:
                        return string.Format(CultureInfo.CurrentCulture, Strings.EvidenceLockRetentionOptionIndefinite, RetentionUnits);

                    case RetentionOptionType.Months:
                        return HandlePluralText(Strings.EvidenceLockRetentionOptionMonth, Strings.EvidenceLockRetentionOptionMonths, RetentionUnits);

                    case RetentionOptionType.UserDefined:
                        return string.Format(CultureInfo.CurrentCulture, Strings.EvidenceLockRetentionOptionUserDefined, RetentionUnits);

                    case RetentionOptionType.Weeks:
                        return HandlePluralText(Strings.EvidenceLockRetentionOptionWeek, Strings.EvidenceLockRetentionOptionWeeks, RetentionUnits);

                    case RetentionOptionType.Years:
                        return HandlePluralText(Strings.EvidenceLockRetentionOptionYear, Strings.EvidenceLockRetentionOptionYears, RetentionUnits);

                    default:
                        return string.Format(CultureInfo.CurrentCulture, Strings.EvidenceLockRetentionOptionUnused, RetentionUnits);
                }
            }
        }

        #region IEquatable<RetentionOptionViewModel> implementation.

        /// <summary>
        /// Compares by value rather than reference; both the type and the units must match.
        /// </summary>
        public bool Equals(RetentionOptionViewModel other)
        {
            return RetentionOptionType == other.RetentionOptionType &&
                   RetentionUnits == other.RetentionUnits;
        }

        #endregion

        /// <summary>
        /// Returns false for null or for any object that is not a RetentionOptionViewModel, before
        /// the typed comparison runs.
        /// </summary>
        public override bool Equals(object obj)
        {
            var rsvm = obj as RetentionOptionViewModel;
            if (rsvm == null) return false;
            return Equals(rsvm);
        }

        public override int GetHashCode()
        {
            // XOR of the two field hashes. This stays consistent with Equals, since equal
            // instances have equal fields.
            return RetentionOptionType.GetHashCode() ^ RetentionUnits.GetHashCode();
        }

        /// <summary>
        /// The same reference, including both null, counts as equal. Exactly one null counts as
        /// unequal. Otherwise the value comparison decides.
        /// </summary>
        public static bool operator ==(RetentionOptionViewModel first, RetentionOptionViewModel second)
        {
            if (ReferenceEquals(first, second)) return true;
            if ((object) first == null || (object) second == null) return false;
            return first.Equals(second);
        }

        /// <summary>
        /// Follows the same three cases as ==, so != always returns the opposite result.
        /// </summary>
        public static bool operator !=(RetentionOptionViewModel first, RetentionOptionViewModel second)
        {
            if (ReferenceEquals(first, second)) return false;
            if ((object) first == null || (object) second == null) return true;
            return !(first.Equals(second));
        }

        #region IRetentionOption Members

        /// <summary>
        /// Maps each local enum value to the interface enum member of the same name, and anything
        /// unrecognised becomes Unused. The setter throws NotSupportedException, so the option
        /// cannot be changed through the interface.
        /// </summary>
        VideoOS.Shared.ServerAPI.Interface.ServerAPI.RetentionOptionType VideoOS.Shared.ServerAPI.Interface.ServerAPI.IRetentionOption.RetentionOptionType
        {
            get
            {
                switch (RetentionOptionType)
                {
                    case RetentionOptionType.Days:       return VideoOS.Shared.ServerAPI.Interface.ServerAPI.RetentionOptionType.Days;
                    case RetentionOptionType.Indefinite: return VideoOS.Shared.ServerAPI.Interface.ServerAPI.RetentionOptionType.Indefinite;
                    case RetentionOptionType.Months: return VideoOS.Shared.ServerAPI.Interface.ServerAPI.RetentionOptionType.Months;
                    case RetentionOptionType.UserDefined: return VideoOS.Shared.ServerAPI.Interface.ServerAPI.RetentionOptionType.UserDefined;
                    case RetentionOptionType.Weeks: return VideoOS.Shared.ServerAPI.Interface.ServerAPI.RetentionOptionType.Weeks;
                    case RetentionOptionType.Years: return VideoOS.Shared.ServerAPI.Interface.ServerAPI.RetentionOptionType.Years;
                    default: return VideoOS.Shared.ServerAPI.Interface.ServerAPI.RetentionOptionType.Unused;
                }
            }
            set { throw new NotSupportedException(); }
        }

        /// <summary>
        /// The units are read-only through the interface as well; setting them throws
        /// NotSupportedException.
        /// </summary>
        int VideoOS.Shared.ServerAPI.Interface.ServerAPI.IRetentionOption.RetentionUnits
        {
            get { return RetentionUnits; }
            set { throw new NotSupportedException(); }
        }

        #endregion

        #region private

        /// <summary>
        /// Only a count of exactly 1 takes the singular format. A count of 1 gives the singular
        /// text, while 0, 2 or -1 give the plural.
        /// </summary>
        private string HandlePluralText(string singularTextFormat, string pluralTextFormat, int count)
        {
            return count == 1
                       ? string.Format(CultureInfo.CurrentCulture, singularTextFormat, count)
                       : string.Format(CultureInfo.CurrentCulture, pluralTextFormat, count);
        }

        #endregion
    }
}
