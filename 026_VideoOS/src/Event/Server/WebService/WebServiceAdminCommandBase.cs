/*
 * Base class for admin web service commands that checks the calling user before a command runs.
 * ValidateUserId asks the admin validator for the current user and tags that user with the
 * caller's IP address. UserAndParameterValidation rejects null parameters and unauthenticated
 * users. Subclasses decide what fault to build and how to report a validation failure through the
 * two abstract methods.
 */
using System;
using System.ServiceModel;
using VideoOS.Common.UserAuthentication;
using VideoOS.EventServer.Common.Domain.UserValidation;
using VideoOS.EventServer.Common.SoapApi;
using VideoOS.Platform.Messaging;
using VideoOS.ServiceHost.Common;

namespace VideoOS.Event.Server.WebService
{
    internal abstract class WebServiceAdminCommandBase : WebServiceCommandBase
    {
        private VmoAdminUserValidation _vmoAdminUserValidation;

        protected WebServiceAdminCommandBase(VmoAdminUserValidation vmoAdminUserValidation)
        {
            // Fails construction at once on a null validator, so later calls can use the field
            // without checking it.
            _ = vmoAdminUserValidation ?? throw new ArgumentNullException(nameof(vmoAdminUserValidation));
            _vmoAdminUserValidation = vmoAdminUserValidation;
        }

        protected VmoAdminUserValidation VmoAdminUserValidation => _vmoAdminUserValidation;

        protected bool ValidateUserId(out IUser user)
        {
            // A null result means the caller is not an authenticated admin.
            user = _vmoAdminUserValidation.Validate();
            if (user != null)
            {
                // Records the caller's address on the user object before returning it.
                user.Location = GetIPAddress();
                return true;
            }
            return false;
        }

        protected virtual bool UserAndParameterValidation(object parameters)
        {
            try
            {
                if (parameters != null)
                {
                    if (ValidateUserId(out IUser user))
                    {
                        return true;
                    }

                    // These faults are thrown inside the try block, so the catch below receives
                    // them too. Only HandleUserValidationException decides what the caller finally
                    // sees.
                    throw HandleFaultException("Authentication failed: Invalid user");
                }
                throw HandleFaultException("Method parameters are null");
            }
            catch (Exception ex)
            {
                HandleUserValidationException(ex);
            }

            // Reached only when the handler returns instead of throwing, so failure comes back as
            // false.
            return false;
        }

        protected abstract Exception HandleFaultException(string message);
        protected abstract void HandleUserValidationException(Exception ex);
    }
}
