/*
 * Rewrites the JSON schema of each configured base type as a oneOf over the types named by its
 * KnownType attributes, so generated clients see the concrete variants.
 */
using System;
using System.Linq;
using System.Reflection;
using NJsonSchema;
using NJsonSchema.Generation;
using Namotion.Reflection;

namespace VideoOS.EventServer.GisMap.Rest
{
    public class InheritanceSchemaProcessor : ISchemaProcessor
    {
        private readonly Type[] _baseTypes;

        public InheritanceSchemaProcessor(Type[] baseTypes)
        {
            _baseTypes = baseTypes;
        }

        public void Process(SchemaProcessorContext context)
        {
            var type = ((CachedType)context.ContextualType).OriginalType;
            if (_baseTypes.Contains(type))
            {
                // A type that lists itself as known is skipped, which avoids a self-reference.
                // Each subtype is generated as a referenced schema.
                foreach (var attribute in type.GetCustomAttributes<System.Runtime.Serialization.KnownTypeAttribute>().ToArray().Where(kt => kt.Type != type))
                {
                    var schema = context.Generator.GenerateWithReference<JsonSchema>(attribute.Type.ToContextualType(), context.Resolver);
                    context.Schema.OneOf.Add(schema);
                }
                // The base type's own properties are dropped and extra properties are allowed, so
                // the base schema constrains nothing beyond its oneOf members.
                context.Schema.Properties.Clear();
                context.Schema.AllowAdditionalProperties = true;
            }
        }
    }
}
