/*
 * Binds a comma-separated request value, such as ids=1,2,3, to a typed array for a generic
 * enumerable parameter. It rejects non-enumerable models, binds blank input to null, converts each
 * trimmed piece with the element type's TypeConverter, and records format failures in model state
 * instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc.ModelBinding;

namespace VideoOS.IdentityServer.Helper;

public class ArrayModelBinder : IModelBinder
{
    public Task BindModelAsync(ModelBindingContext bindingContext)
    {
        if (!bindingContext.ModelMetadata.IsEnumerableType)
        {
            bindingContext.Result = ModelBindingResult.Failed();
            return Task.CompletedTask;
        }

        var value = bindingContext.ValueProvider
            .GetValue(bindingContext.ModelName).ToString();

        // Blank or missing input is a successful bind to null, not to an empty array.
        if (string.IsNullOrWhiteSpace(value))
        {
            bindingContext.Result = ModelBindingResult.Success(null);
            return Task.CompletedTask;
        }

        // The model type must be generic, for example IEnumerable<int>, because its first type
        // argument is taken as the element type.
        var elementType = bindingContext.ModelType.GetTypeInfo().GenericTypeArguments[0];
        var converter = TypeDescriptor.GetConverter(elementType);

        object[] values;

        try
        {
            // Example: "1, 2,,3" drops the empty entry, leaving "1", " 2" and "3", which are
            // trimmed and converted to 1, 2 and 3.
            values = value.Split(new[] { "," }, StringSplitOptions.RemoveEmptyEntries)
                .Select(x => converter.ConvertFromString(x.Trim()))
                .ToArray();
        }
        catch (Exception exception) when (exception is FormatException || exception.InnerException is FormatException)
        {
            // GetBaseException returns the innermost exception, so the message of a wrapped
            // FormatException is the one recorded under this model name.
            var error = exception.GetBaseException();
            bindingContext.ModelState.TryAddModelError(
                bindingContext.ModelName,
                error.Message ?? "");
            return Task.CompletedTask;
        }

        // The converted objects are copied into an array of the element type, so integers end up
        // in an int[] that fits the parameter.
        var typedValues = Array.CreateInstance(elementType, values.Length);
        values.CopyTo(typedValues, 0);
        bindingContext.Model = typedValues;

        bindingContext.Result = ModelBindingResult.Success(bindingContext.Model);
        return Task.CompletedTask;
    }
}
