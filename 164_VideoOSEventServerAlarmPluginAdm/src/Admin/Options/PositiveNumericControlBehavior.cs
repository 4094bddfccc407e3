/*
 * Narrows the numeric check to values of at least 1, so "0" is refused.
 */
using System;

namespace VideoOS.EventServer.AlarmPlugin.Admin.Admin.Options
{
    /// <summary>
    ///     Behavior for <see cref="System.Windows.Controls.TextBox"/>. It allows only positive numeric values.
    /// </summary>
    internal class PositiveNumericControlBehavior : NumericControlBehavior
    {
        protected override bool Validate(string text)
        {
            if (!base.Validate(text))
            {
                return false;
            }

            try
            {
                // The base pattern allows at most five digits, so the parse cannot overflow.
                return int.Parse(text) >= 1;
            }
            catch (FormatException)
            {
                return false;
            }
        }
    }
}
