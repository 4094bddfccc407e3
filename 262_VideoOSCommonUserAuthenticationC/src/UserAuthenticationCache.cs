/*
 * Bundles a user cache with token, credential and permission checks behind one object, passing
 * each call straight to the matching component with no logic of its own. All four components are
 * required at construction and owned from then on, since Dispose disposes each of them.
 */
using System;
using VideoOS.Common.UserAuthenticationCache.Cache;
using VideoOS.Common.UserAuthenticationCache.User;
using VideoOS.Common.UserAuthenticationCache.Validation;

namespace VideoOS.Common.UserAuthenticationCache
{
    class UserAuthenticationCache : IUserAuthenticationCache
    {
        private readonly IUserCache _userCache;
        private readonly ITokenValidation _tokenValidation;
        private readonly ICredentialValidation _credentialValidation;
        private readonly IPermissionLookup _permissionLookup;
        private bool _disposed;
        

        public IUserCache Cache => _userCache;

        public UserAuthenticationCache(IUserCache userCache, ITokenValidation tokenValidation, ICredentialValidation credentialValidation, IPermissionLookup permissionLookup)
        {
            if (userCache == null)
            {
                throw new ArgumentNullException(nameof(userCache));
            }
            if (tokenValidation == null)
            {
                throw new ArgumentNullException(nameof(tokenValidation));
            }
            if (credentialValidation == null)
            {
                throw new ArgumentNullException(nameof(credentialValidation));
            }
            if (permissionLookup == null)
            {
                throw new ArgumentNullException(nameof(permissionLookup));
            }

            _userCache = userCache;
            _tokenValidation = tokenValidation;
            _credentialValidation = credentialValidation;
            _permissionLookup = permissionLookup;
        }

        public IUser ValidateCredential(IUser user)
        {
            return _credentialValidation.Validate(user);
        }

        public IUser ValidateToken(string tokenString)
        {
            return _tokenValidation.Validate(tokenString);
        }

        public bool HasPermission(IUser user, string securityNamespace, string permission)
        {
            return _permissionLookup.HasPermission(user, securityNamespace, permission);
        }

        /// <summary>
        /// Disposes the four components in field order; if one throws, the later ones are not
        /// disposed and _disposed stays false, so a second Dispose starts again from the user
        /// cache.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }

            if (disposing)
            {
                _userCache.Dispose();
                _tokenValidation.Dispose();
                _credentialValidation.Dispose();
                _permissionLookup.Dispose();

                // The flag is set only on the disposing path; a call with false does nothing and
                // leaves it unset.
                _disposed = true;
            }
        }

        /// <summary>
        /// No finalizer is declared, so the components are released only when a caller invokes
        /// Dispose.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }
    }
}
