/*
 * Wraps a retention option from the server interface and exposes its type and unit count through
 * local types. Nothing is cached: each read goes to the wrapped option. The type is mapped by
 * member name from the interface enum to the local RetentionOptionType on every access.
 */
using VideoOS.Shared.ServerAPI.Interface.ServerAPI;

namespace VideoOS.Shared.ServerAPI
{
    /// <summary>
    /// Retention option class
    /// </summary>
    public sealed class RetentionOption
    {
        /// <summary>
        /// Assigned only in the constructor, and the constructor does not check it for null.
        /// </summary>
        private IRetentionOption _apiRetentionOption;

        /// <summary>
        /// Retention option type, Days, Indefinite, Months, UserDefined, Weeks, Years, Unused
        /// </summary>
        public RetentionOptionType RetentionOptionType
        {
            get
            {
                // One case per interface member, each mapped to the local member of the same name;
                // for example, Weeks maps to Weeks.
                switch (_apiRetentionOption.RetentionOptionType)
                {
                    case VideoOS.Shared.ServerAPI.Interface.ServerAPI.RetentionOptionType.Days:
                        return VideoOS.Shared.ServerAPI.RetentionOptionType.Days;
                    case VideoOS.Shared.ServerAPI.Interface.ServerAPI.RetentionOptionType.Indefinite:
                        return VideoOS.Shared.ServerAPI.RetentionOptionType.Indefinite;
                    case VideoOS.Shared.ServerAPI.Interface.ServerAPI.RetentionOptionType.Months:
                        return VideoOS.Shared.ServerAPI.RetentionOptionType.Months;
                    case VideoOS.Shared.ServerAPI.Interface.ServerAPI.RetentionOptionType.UserDefined:
                        return VideoOS.Shared.ServerAPI.RetentionOptionType.UserDefined;
                    case VideoOS.Shared.ServerAPI.Interface.ServerAPI.RetentionOptionType.Weeks:
                        return VideoOS.Shared.ServerAPI.RetentionOptionType.Weeks;
                    case VideoOS.Shared.ServerAPI.Interface.ServerAPI.RetentionOptionType.Years:
                        return VideoOS.Shared.ServerAPI.RetentionOptionType.Years;
                    // Unused and any value without its own case both fall through to Unused, so an
                    // unexpected type never throws here.
                    case VideoOS.Shared.ServerAPI.Interface.ServerAPI.RetentionOptionType.Unused:
                    default:
                        return VideoOS.Shared.ServerAPI.RetentionOptionType.Unused;
                }
            }
        }

        /// <summary>
        /// Retention option units Years, Weeks...
        /// </summary>
        public int RetentionUnits => _apiRetentionOption.RetentionUnits;

        /// <summary>
        /// Stores the option as given; a null reference only fails when a property is read.
        /// </summary>
        public RetentionOption(IRetentionOption apiRetentionOption)
        {
            _apiRetentionOption = apiRetentionOption;
        }
    }
}
