/*
 * Declares an empty time-profile user control class whose only member is a parameterless
 * constructor that does nothing, so it holds no state and draws nothing.
 */
using System.Windows.Forms;
using VideoOS.Central.ClientControl.Connection;
using VideoOS.Central.ClientControl.Resources;
using VideoOS.Central.ClientControl.Shared;
using VideoOS.Central.ClientControl.Util;
using VideoOS.Central.Util;
using VideoOS.Central.Shared.Command;
using VideoOS.Central.Shared.Info;
using VideoOS.Central.Shared.Util;
using VideoOS.Common.Utilities;

namespace VideoOS.Central.ClientControl.Controls.TimeProfile
{
    public class UserControlTimeProfiles
    {
        public UserControlTimeProfiles()
        {
        }
    }
}
