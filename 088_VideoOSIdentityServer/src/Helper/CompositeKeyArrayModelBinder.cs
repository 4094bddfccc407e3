/*
 * Binds a list of T from one value that holds comma-separated items, each being plus-separated
 * name=value pairs matched to T's public writable properties. Each item is filled through its
 * property types' TypeConverters and then checked with DataAnnotations. The first conversion or
 * validation failure adds model errors and stops binding. For example, "Id=1+Name=a,Id=2+Name=b"
 * yields two items.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc.ModelBinding;

namespace VideoOS.IdentityServer.Helper
{
    public class CompositeKeyArrayModelBinder<T> : IModelBinder where T : new()
    {
        public Task BindModelAsync(ModelBindingContext bindingContext)
        {
            // Only parameters of an enumerable type are accepted, and any other target reports a
            // binding failure.
            if (!bindingContext.ModelMetadata.IsEnumerableType)
            {
                bindingContext.Result = ModelBindingResult.Failed();
                return Task.CompletedTask;
            }

            Type type = typeof(T);
            List<PropertyInfo> modelProperties = type
                .GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.CanWrite)
                .ToList();

            // ToString on the value-provider result joins multiple values with commas, so a
            // repeated key reads as extra items.
            string value = bindingContext.ValueProvider.GetValue(bindingContext.ModelName).ToString();

            if (string.IsNullOrWhiteSpace(value))
            {
                // A missing or blank value binds successfully to null, not to an empty list.
                bindingContext.Result = ModelBindingResult.Success(null);
                return Task.CompletedTask;
            }

            List<T> model = new();

            // Empty entries are dropped, so "a,,b" gives two items and a trailing comma adds none.
            string[] keyPair = value.Split(new[] { "," }, StringSplitOptions.RemoveEmptyEntries);
            foreach (var key in keyPair)
            {
                var item = new T();
                string[] keysAndValues = key.Split(new[] { "+" }, StringSplitOptions.RemoveEmptyEntries);

                foreach (var property in modelProperties)
                {
                    Type propertyType = property.PropertyType;
                    TypeConverter typeConverter = TypeDescriptor.GetConverter(propertyType);

                    // Property names match case-insensitively, so "id=5" sets Id. A property with
                    // no pair gets ConvertFromString(null). A value that the converter refuses
                    // stops binding like an invalid item, with the converter's message.
                    string searchString = $"{property.Name}=";
                    var asf = keysAndValues.FirstOrDefault(s =>
                        s.StartsWith(searchString, StringComparison.OrdinalIgnoreCase));
                    try
                    {
                        property.SetValue(item, typeConverter.ConvertFromString(asf?.Substring(searchString.Length)));
                    }
                    catch (Exception ex) when (ex is ArgumentException || ex is FormatException || ex is NotSupportedException)
                    {
                        bindingContext.ModelState.TryAddModelError(property.Name, ex.Message);
                        return Task.CompletedTask;
                    }
                }

                var validationResults = new HashSet<ValidationResult>();
                // Passing true validates every annotated property, not only the Required ones.
                bool valid = Validator.TryValidateObject(item, new ValidationContext(item), validationResults, true);

                if (!valid)
                {
                    foreach (var result in validationResults)
                    {
                        // These errors go under an empty key, which ties them to the model as a
                        // whole.
                        bindingContext.ModelState.TryAddModelError("", result.ErrorMessage);
                    }

                    // Returning here leaves Result unset, so the partly built list is never
                    // assigned.
                    return Task.CompletedTask;
                }

                model.Add(item);
            }

            bindingContext.Model = model;
            bindingContext.Result = ModelBindingResult.Success(bindingContext.Model);
            return Task.CompletedTask;
        }
    }
}
