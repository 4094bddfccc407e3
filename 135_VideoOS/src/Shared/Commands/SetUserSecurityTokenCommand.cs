using System;

namespace VideoOS.Shared.Commands
{
    /// <summary>
    /// Represents a command setting a user's security token
    /// </summary>
    [Serializable]
    public class SetUserSecurityTokenCommand : VideoOS.Shared.CommandHandling.Command
    {
        private string _securityTokenXml;

        ///<summary>
        /// The user's security token in xml format
        ///</summary>
        public string SecurityTokenXml
        {
            get { return _securityTokenXml; }
            set { _securityTokenXml = value; }
        }

        ///<param name="securityTokenXml">The user's security token in xml format</param>
        public SetUserSecurityTokenCommand(string securityTokenXml)
        {
            _securityTokenXml = securityTokenXml;
        }

        /// <summary>
        /// Return a new instance of the corresponding response for this command.
        /// </summary>
        /// <param name="response">the mapped response</param>
        public override VideoOS.Shared.CommandHandling.Response ResponseMapper(VideoOS.Shared.CommandHandling.Response response)
        {
            // Wraps the incoming generic response so callers receive the typed response for this
            // command.
            return new SetUserSecurityTokenResponse(response);
        }
    }

    /// <summary>
    /// Represents a response to a SetUserSecurityTokenCommand
    /// </summary>
    [Serializable]
    public class SetUserSecurityTokenResponse : VideoOS.Shared.CommandHandling.Response
    {
        private VideoOS.Shared.CommandHandling.Response _response;

        /// <summary>
        /// The response to the SetUserSecurityTokenCommand
        /// </summary>
        public VideoOS.Shared.CommandHandling.Response Response {get { return _response; }}

        ///<param name="reponse">The response to the SetUserSecurityTokenCommand</param>
        public SetUserSecurityTokenResponse(VideoOS.Shared.CommandHandling.Response reponse)
        {
            // Keeps the generic response given by ResponseMapper, which callers read back via
            // Response.
            _response = reponse;
        }
    }
}
