/*
 * Carries the restart reason across a relaunch. BuildArgument encodes it as command-line text for
 * the new process, and ConvertArgumentToWarningMode reads it back at startup to choose which
 * restart warning to show. Both directions use the same argument name and value strings, so the
 * two stay in step.
 */
namespace VideoOS.RemoteClient.Application.Managers.AutomaticRestart
{
    using VideoOS.UI.Common.WPF.Frontpage;

    internal class RestartedAfterArgumentConverter
    {
        private readonly string _argumentName = "RestartedAfter";
        private readonly string _userInactivity = "UserInactivity";
        private readonly string _expiredTimeProfile = "ExpiredTimeProfile";

        /// <summary>
        /// Matching is case-insensitive; a missing argument or an unrecognised value yields
        /// NoWarning.
        /// </summary>
        internal ShowRestartWarningMode ConvertArgumentToWarningMode()
        {
            var mode = ShowRestartWarningMode.NoWarning;
            // Reads the running process's own parsed arguments; the null check covers the case
            // where the argument is absent.
            var argumentValue = Application.Arguments[_argumentName];

            if (argumentValue != null)
            {
                if (argumentValue.Equals(_userInactivity, System.StringComparison.OrdinalIgnoreCase))
                {
                    mode = ShowRestartWarningMode.RestartedAfterUserInactivity;
                }
                else if (argumentValue.Equals(_expiredTimeProfile, System.StringComparison.OrdinalIgnoreCase))
                {
                    mode = ShowRestartWarningMode.RestartedByTimeProfile;
                }
            }

            return mode;
        }

        /// <summary>
        /// Only UserInactivity and TimeProfileExpired produce text, and it begins with a space so
        /// it can be appended directly to an argument string. Any other reason, such as Logout,
        /// returns an empty string, so the relaunched process falls back to NoWarning.
        /// </summary>
        internal string BuildArgument(RestartReason reason)
        {
            var argument = string.Empty;

            switch (reason)
            {
                case RestartReason.UserInactivity:
                    argument += " -" + _argumentName + " " + _userInactivity;
                    break;
                case RestartReason.TimeProfileExpired:
                    argument += " -" + _argumentName + " " + _expiredTimeProfile;
                    break;
            }

            return argument;
        }
    }
}
