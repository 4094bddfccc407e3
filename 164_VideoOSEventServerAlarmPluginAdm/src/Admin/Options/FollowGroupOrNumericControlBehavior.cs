using System.Text.RegularExpressions;
using VideoOS.EventServer.AlarmPlugin.Admin.Resources;

namespace VideoOS.EventServer.AlarmPlugin.Admin.Admin.Options
{
    /// <summary>
    ///     Behavior for <see cref="System.Windows.Controls.TextBox" />. It allows either system-wide "follow group" text or
    ///     numeric values in range between 0 and 32767.
    /// </summary>
    internal class FollowGroupOrNumericControlBehavior : NumericControlBehavior
    {
        /// <summary>
        /// Accepts either a number from 0 to 32767 digits-wise or exactly the localized
        /// follow-group caption. The caption is inserted into the pattern as is, so any regex
        /// characters in it take effect.
        /// </summary>
        protected override bool Validate(string text)
        {
            return base.Validate(text) || Regex.IsMatch(text, "^(" + Strings.FollowGroup + ")$");
        }
    }
}
