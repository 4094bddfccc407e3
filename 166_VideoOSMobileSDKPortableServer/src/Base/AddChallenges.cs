using System.Collections.Generic;

namespace VideoOS.Mobile.SDK.Portable.Server.Base
{
    /// <summary>
    /// Event handler that is called when challenges are revieced
    /// </summary>
    /// <param name="challenges">Recieced challenges</param>
    internal delegate void AddChallenges(IEnumerable<string> challenges);
}
