/*
 * Binds a query value to an Expression<Func<TEntity, bool>> parameter. It checks the parameter
 * type, reads the raw string and looks up the allowed property names for TEntity in
 * FilterParameters. It then passes both to ExpressionBuilder.FromString to build the predicate.
 * The two caught exception kinds become model-state errors and a failed binding, while a missing
 * or empty value leaves the result unset.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc.ModelBinding;

namespace VideoOS.IdentityServer.Helper
{
    public class FilterModelBinder : IModelBinder
    {
        public Task BindModelAsync(ModelBindingContext bindingContext)
        {
            if (bindingContext == null)
            {
                throw new ArgumentNullException(nameof(bindingContext));
            }

            // The type must be a lambda expression whose first generic argument is a Func<X,
            // bool>, where "Func`2" is the reflection name of the two-argument Func. Any other
            // type throws instead of adding a model error.
            if (!bindingContext.ModelType.IsSubclassOf(typeof(System.Linq.Expressions.LambdaExpression))
                || bindingContext.ModelType.GenericTypeArguments.Length == 0
                || bindingContext.ModelType.GenericTypeArguments[0].Name != "Func`2"
                || bindingContext.ModelType.GenericTypeArguments[0].GenericTypeArguments[1] != typeof(System.Boolean))
            {
                throw new InvalidOperationException(
                    $"{bindingContext.ModelName} must be of the type {typeof(System.Linq.Expressions.Expression<System.Func<System.Object, System.Boolean>>)}");
            }
            var modelName = bindingContext.ModelName;

            // Try to fetch the value
            var valueProviderResult = bindingContext.ValueProvider.GetValue(modelName);
            if (valueProviderResult == ValueProviderResult.None)
            {
                return Task.CompletedTask;
            }
            // Recording the raw value lets model state show what the client sent when binding
            // fails.
            bindingContext.ModelState.SetModelValue(modelName, valueProviderResult);

            var stringValue = valueProviderResult.FirstValue;
            if (string.IsNullOrEmpty(stringValue))
            {
                return Task.CompletedTask;
            }

            // X in Func<X, bool> is the entity type, so Expression<Func<VmsUser, bool>> selects
            // the VmsUser whitelist.
            var whiteListedParamsFoType = bindingContext.ModelType.GenericTypeArguments[0].GenericTypeArguments[0];
            System.Collections.Generic.IEnumerable<string> whitelistedParamsList = null;
            // A type with no entry passes a null whitelist to ExpressionBuilder.
            if (FilterParameters.WhitelistedSearchTermsByType.ContainsKey(whiteListedParamsFoType))
            {
                whitelistedParamsList = FilterParameters.WhitelistedSearchTermsByType[whiteListedParamsFoType];
            }

            try
            {
                var expression = ExpressionBuilder.FromString(stringValue, whiteListedParamsFoType, whitelistedParamsList);

                bindingContext.Result = ModelBindingResult.Success(expression);
                return Task.CompletedTask;
            }

            catch (NotSupportedException ex)
            {
                bindingContext.ModelState.AddModelError(
                    bindingContext.ModelMetadata.Name,
                    ex.Message);
            } catch (InvalidOperationException ex)
            {
                bindingContext.ModelState.AddModelError(
                    bindingContext.ModelMetadata.Name,
                    ex.Message);
            }

            bindingContext.Result = ModelBindingResult.Failed();
            return Task.CompletedTask;
        }
    }
}
