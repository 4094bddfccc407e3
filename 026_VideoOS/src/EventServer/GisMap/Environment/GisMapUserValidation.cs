namespace VideoOS.EventServer.GisMap.Environment
{
    using System.Diagnostics.CodeAnalysis;
    using System.Threading.Tasks;

    using VideoOS.EventServer.GisMap.Environment.Data;
    using VideoOS.EventServer.GisMap.Environment.Utilities;
    using VideoOS.EventServer.GisMap.Interface;
    using VideoOS.Event.Server.UserValidation;
    using VideoOS.Event.Server.UserValidation.Data;

    /// <summary>
    /// Bridges the map module's async user validation onto the event server's synchronous
    /// credential and token validators.
    /// </summary>
    public class GisMapUserValidation : Interface.UserValidation
    {
        private CredentialValidation _credentialValidation;
        private TokenValidation _tokenValidation;

        public GisMapUserValidation(CredentialValidation credentialValidation, TokenValidation tokenValidation)
        {
            _credentialValidation = credentialValidation;
            _tokenValidation = tokenValidation;
        }

        public static void Initialize(CredentialValidation credentialValidation, TokenValidation tokenValidation)
        {
            if (Instance == null)
                Instance = new GisMapUserValidation(credentialValidation, tokenValidation);
        }

        /// <summary>
        /// The service's own identity is validated, and the result is returned in the map module's
        /// user id form.
        /// </summary>
        public override async Task<Interface.Data.UserId> ValidateCurrentServiceIdentityAsync()
        {
            // We do not use the generic _credentialValidation.Validate(VideoOSIdentity) here, since this depends on thread and session info which does not apply in any services (it returns null)			
            // Instead, we create a user id manually (some might call it hardcoded)
            // and do the validation manually:
            var userId = UserId.CurrentServiceIdentityUserId;
            // Task.Run moves the synchronous validation onto the thread pool so the caller's
            // thread is not blocked.
            userId = await Task.Run(() => _credentialValidation.Validate(userId));
            // If validation returns null, the conversion also returns null, so callers must handle
            // a null user.
            return GisMapUserId.ConvertToGisMapUserId(userId);
        }

        public override async Task<Interface.Data.UserId> ValidateTokenAsync(string token)
        {
            // A token that fails validation gives a null validator result, and that null is passed
            // on to the caller.
            UserId userId = await Task.Run(() => _tokenValidation.Validate(token));
            return GisMapUserId.ConvertToGisMapUserId(userId);
        }
	}
}
