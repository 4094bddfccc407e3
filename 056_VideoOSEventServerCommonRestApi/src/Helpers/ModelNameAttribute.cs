/*
 * Lets a class name its JSON schema. The NJsonSchema name generator returns the Name of the first
 * ModelNameAttribute found on the type, inherited ones included, and otherwise falls back to the
 * type's full name.
 */
using System;

namespace VideoOS.EventServer.Common.RestApi.Helpers {
    [AttributeUsage(AttributeTargets.Class)]
    public class ModelNameAttribute : Attribute {
        public string Name {get; set;}
        public ModelNameAttribute(string name) {
            Name = name;
        }
    }

    public class AttributeBasedSchemaNameGenerator : NJsonSchema.Generation.ISchemaNameGenerator {
        public string Generate(Type type) {
            foreach (var attr in type.GetCustomAttributes(typeof(ModelNameAttribute), true)) {
                if (attr is ModelNameAttribute modelName)
                    return modelName.Name;
            }

            return type.FullName;
        }
    }
}
