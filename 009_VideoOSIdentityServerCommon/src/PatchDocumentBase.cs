/*
 * Serializes a JSON Patch document holding one replace operation at /Name for each top-level
 * property of the given object.
 */
using System.Linq;
using Microsoft.AspNetCore.JsonPatch;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace VideoOS.IdentityServer.Common
{
    public abstract class PatchDocumentBase
    {
        public string GetPatchDocument(JObject model)
        {
            var pathDocument = new JsonPatchDocument();
            var propertyNames = model.Properties().Select(x => x.Name).ToArray();
            foreach (var prop in propertyNames)
            {
                var property = model.Property(prop);
                // Null-valued properties are skipped, so {"Active":true,"Password":null} yields
                // only a replace of /Active.
                if (property != null && property.Value.Type != JTokenType.Null)
                {
                    pathDocument.Replace($"/{property.Name}", property.Value);
                }
            }

            return JsonConvert.SerializeObject(pathDocument);
        }
    }
}
