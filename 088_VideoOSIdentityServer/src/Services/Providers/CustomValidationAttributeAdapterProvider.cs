/*
 * Lets MVC model validation handle PasswordRequirementsAttribute with an adapter that carries the
 * configured password requirements. Every other attribute is passed to the framework's default
 * ValidationAttributeAdapterProvider.
 */
using System.ComponentModel.DataAnnotations;
using Microsoft.AspNetCore.Mvc.DataAnnotations;
using Microsoft.Extensions.Localization;
using VideoOS.IdentityServer.Validators;

namespace VideoOS.IdentityServer.Services.Providers
{
    public class CustomValidationAttributeAdapterProvider : IValidationAttributeAdapterProvider
    {
        private readonly IPasswordRequirements _passwordConfgiration;
        /// <summary>
        /// The default MVC provider, which serves every attribute other than
        /// PasswordRequirementsAttribute.
        /// </summary>
        private readonly IValidationAttributeAdapterProvider _baseProvider =
            new ValidationAttributeAdapterProvider();

        public CustomValidationAttributeAdapterProvider(IPasswordRequirements passwordRequirements)
        {
            _passwordConfgiration = passwordRequirements;
        }

        public IAttributeAdapter GetAttributeAdapter(ValidationAttribute attribute, IStringLocalizer stringLocalizer)
        {
            if (attribute is PasswordRequirementsAttribute passwordAttribute)
            {
                return new PasswordRequirementsAttributeAdapter(passwordAttribute, stringLocalizer, _passwordConfgiration);
            }

            return _baseProvider.GetAttributeAdapter(attribute, stringLocalizer);
        }
    }
}
