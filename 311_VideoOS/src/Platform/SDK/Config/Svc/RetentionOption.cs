/*
 * Wraps an IRetentionOption and reads it live on every property access, so it reflects later
 * changes to the wrapped object rather than a snapshot.
 */
using VideoOS.Platform.SDK.Interface;

#pragma warning disable 1591

namespace VideoOS.Platform.SDK.Config.Svc
{
    /// <summary>
    /// Copy of RetentionOption for the Add-On Designer.
    /// </summary>

    public sealed class RetentionOption
    {
        /// <summary>
        /// Set only by the constructor. If it is null, both getters throw NullReferenceException.
        /// </summary>
        private IRetentionOption _apiRetentionOption;

        public RetentionOptionType RetentionOptionType
        {
            get
            {
                // Each named value is returned as the same named value.
                switch (_apiRetentionOption.RetentionOptionType)
                {
                    case SDK.Interface.RetentionOptionType.Days:
                        return VideoOS.Platform.SDK.Interface.RetentionOptionType.Days;
                    case SDK.Interface.RetentionOptionType.Indefinite:
                        return VideoOS.Platform.SDK.Interface.RetentionOptionType.Indefinite;
                    case SDK.Interface.RetentionOptionType.Months:
                        return VideoOS.Platform.SDK.Interface.RetentionOptionType.Months;
                    case SDK.Interface.RetentionOptionType.UserDefined:
                        return VideoOS.Platform.SDK.Interface.RetentionOptionType.UserDefined;
                    case SDK.Interface.RetentionOptionType.Weeks:
                        return VideoOS.Platform.SDK.Interface.RetentionOptionType.Weeks;
                    case SDK.Interface.RetentionOptionType.Years:
                        return VideoOS.Platform.SDK.Interface.RetentionOptionType.Years;
                    case SDK.Interface.RetentionOptionType.Unused:
                        return VideoOS.Platform.SDK.Interface.RetentionOptionType.Unused;
                    // Any numeric value outside the named cases is reported as Unused instead of
                    // being passed through.
                    default:
                        return VideoOS.Platform.SDK.Interface.RetentionOptionType.Unused;
                }
            }
        }

        public int RetentionUnits
        {
            get
            {
                return _apiRetentionOption.RetentionUnits;
            }
        }

        /// <summary>
        /// Stores the reference without copying or checking it.
        /// </summary>
        public RetentionOption(IRetentionOption apiRetentionOption)
        {
            _apiRetentionOption = apiRetentionOption;
        }

    }

}
