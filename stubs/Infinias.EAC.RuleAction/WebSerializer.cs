// Stand-in for the web server's serializer (Infinias.EAC.WebSerializer): fills a model from a request
// body. Query-string bodies set the model's public properties by name (without case); a list of
// strings takes every value of its name, and values separated by commas.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;

namespace Infinias.EAC.WebSerializer
{
    public enum SerializeFormat
    {
        QueryString,
    }

    public class Serializer
    {
        public T Deserialize<T>(string body, SerializeFormat format) where T : new()
        {
            var model = new T();
            var values = new Dictionary<string, List<string>>(StringComparer.OrdinalIgnoreCase);
            foreach (var pair in (body ?? string.Empty).Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int eq = pair.IndexOf('=');
                string name = Uri.UnescapeDataString(eq < 0 ? pair : pair.Substring(0, eq));
                string value = eq < 0 ? string.Empty : Uri.UnescapeDataString(pair.Substring(eq + 1).Replace('+', ' '));
                if (!values.ContainsKey(name))
                    values[name] = new List<string>();
                values[name].Add(value);
            }
            foreach (var property in typeof(T).GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                List<string> given;
                if (!property.CanWrite || !values.TryGetValue(property.Name, out given))
                    continue;
                if (property.PropertyType == typeof(List<string>))
                    property.SetValue(model, given.SelectMany(v => v.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries)).ToList(), null);
                else
                    property.SetValue(model, TypeDescriptor.GetConverter(property.PropertyType).ConvertFromInvariantString(given[0]), null);
            }
            return model;
        }
    }
}
