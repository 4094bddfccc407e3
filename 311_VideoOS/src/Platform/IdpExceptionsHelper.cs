using VideoOS.IdentityServer.Common.Exceptions;

namespace VideoOS.Platform
{
    public static class IdpExceptionsHelper
    {
        public static DRARIVELException ConvertToDRARIVELException(string message, IdpException idpException)
        {
            // Order matters if these types derive from one another; the first match wins. Any
            // other IdP error becomes a plain DRARIVELException.
            if (idpException is UnauthorizedException) return new InvalidCredentialsDRARIVELException(message, idpException);
            if (idpException is LockedOutException) return new LockedOutDRARIVELException(message, idpException);
            if (idpException is ChangePasswordException) return new ChangePasswordDRARIVELException(message, idpException);
            return new DRARIVELException(message, idpException);
        }
    }
}
