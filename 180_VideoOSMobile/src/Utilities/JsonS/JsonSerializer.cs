using System;
using System.Text;
using Newtonsoft.Json;

namespace VideoOS.Mobile.Utilities.JsonS
{
    /// <summary>
    /// One-way serializer of objects of one type into JSON text (HttpJsonHandler).
    /// </summary>
    public class JsonSerializer
    {
        private readonly Type _type;

        public JsonSerializer(Type type)
        {
            _type = type;
        }

        /// <summary>
        /// Appends the JSON form of the object to the builder.
        /// </summary>
        public void Serialize(StringBuilder builder, object value)
        {
            builder.Append(JsonConvert.SerializeObject(value, _type, Formatting.None, null));
        }
    }
}
