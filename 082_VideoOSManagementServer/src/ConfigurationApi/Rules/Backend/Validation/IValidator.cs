/*
 * Contravariant check of a model of type T that returns an array of ValidationError.
 */
namespace VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Validation
{
    internal interface IValidator<in T>
    {
        ValidationError[] Validate(IGeminiRequestContext requestContext, T model);
    }
}
