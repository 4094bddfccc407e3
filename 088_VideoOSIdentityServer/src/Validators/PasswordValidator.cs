/*
 * Identity password validator for VmsUser. Missing arguments throw. A password that fails the
 * configured pattern is rejected with ErrorStrongPassword. When the user already has a stored
 * hash, a password matching it is rejected with ErrorTheSamePasswords, and anything else succeeds.
 */
using Microsoft.AspNetCore.Identity;
using System;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using VideoOS.IdentityServer.Entities;
using VideoOS.IdentityServer.Services;
using VideoOS.IdentityServer.Resources;

namespace VideoOS.IdentityServer.Validators;

public sealed class PasswordValidator : IPasswordValidator<VmsUser>
{
    private readonly IPasswordRequirements _passwordRequirements;
    private readonly IPasswordHasher<VmsUser> _passwordHasher;

    public PasswordValidator(
        IPasswordRequirements passwordRequirements,
        IPasswordHasher<VmsUser> passwordHasher)
    {
        _passwordRequirements = passwordRequirements ?? throw new ArgumentNullException(nameof(passwordRequirements));
        _passwordHasher = passwordHasher ?? throw new ArgumentNullException(nameof(passwordHasher));
    }

    public Task<IdentityResult> ValidateAsync(UserManager<VmsUser> manager, VmsUser user, string password)
    {
        if (user == null)
        {
            throw new ArgumentNullException(nameof(user));
        }
        if (string.IsNullOrEmpty(password))
        {
            throw new ArgumentException("Value cannot be null or empty.", nameof(password));
        }

        // Regex.IsMatch accepts a match anywhere in the password, so any whole-string requirement
        // has to come from the pattern itself.
        var isPasswordCorrect = Regex.IsMatch(password, _passwordRequirements.Pattern);
        if (!isPasswordCorrect)
        {
            var result = IdentityResult.Failed(new IdentityError { Code = "ErrorStrongPassword", Description = IdentityResource.ErrorStrongPassword });

            return Task.FromResult(result);
        }

        // With no stored hash there is no current password to compare against, so the pattern
        // check alone decides.
        if (string.IsNullOrEmpty(user.PasswordHash))
        {
            return Task.FromResult(IdentityResult.Success);
        }

        // The injected hasher checks the new password against the current hash to detect reuse.
        var verificationResult = _passwordHasher.VerifyHashedPassword(user, user.PasswordHash, password);

        // SuccessRehashNeeded is also a match, against a hash stored in an outdated format, so it
        // counts as reuse too.
        if (verificationResult == PasswordVerificationResult.Success
            || verificationResult == PasswordVerificationResult.SuccessRehashNeeded)
        {
            var result = IdentityResult.Failed(new IdentityError { Code = "ErrorTheSamePasswords", Description = IdentityResource.ErrorTheSamePasswords });

            return Task.FromResult(result);
        }

        // Verification failed, so the password differs from the current one.
        return Task.FromResult(IdentityResult.Success);
    }
}
