using System.Collections.Generic;
using VideoOS.Mobile.MetaChannel;
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.MetaChannel.CommEnties;
using VideoOS.Mobile.Portable.MetaChannel.CommEntries;

namespace VideoOS.Mobile.Server.Service.MetaChannel
{
    /// <summary>
    ///     Helper class passed to OnNewLogin
    /// </summary>
    internal class CommChannelLogin
    {
        #region Public delegate definitions

        /// <summary>
        /// Returns an error code for the given username and password.
        /// </summary>
        public delegate ErrorCodes UserLogin(string username, string password);

        /// <summary>
        ///     Call initialize for the entity, when OK
        /// </summary>
        /// <param name="outputs">Initialization output</param>
        public delegate void InitOnLogin(Dictionary<string, string> outputs);

        #endregion

        // Public properties

        #region Properties

        public UserLogin Login { get; set; }

        public InitOnLogin Init { get; set; }

        /// <summary>
        /// The login state to move to after this login step.
        /// </summary>
        public LoginState NewState { get; set; }

        #endregion
    } ;
}
