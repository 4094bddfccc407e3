using System;

namespace VideoOS.Mobile.Portable.Utilities.Json
{
    /// <summary>
    /// This Attribute is ment to indicate that this field or property should be serialized
    /// </summary>
    public class JsonSerializerAttribute : Attribute
    {  
    }

    /// <summary>
    /// This Attribute is ment to give the JsonElementAttribute an alternate name
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Parameter | AttributeTargets.Property | AttributeTargets.ReturnValue)]
    public class JsonElementAttribute : JsonSerializerAttribute
    {
        /// <summary>
        /// The (alternate) name of the Json element to be serialized
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// constructor
        /// </summary>
        public JsonElementAttribute()
        {
        }

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="name">(alternate) xml element name</param>
        public JsonElementAttribute(string name)
        {
            // Name stays null when the parameterless constructor is used. Both derived attributes
            // share the JsonSerializerAttribute base, so a check for that base type matches either
            // of them.
            Name = name;
        }
    }

    /// <summary>
    /// This Attribute is meant to indicate that this field or property should not be serialized
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Parameter | AttributeTargets.Property | AttributeTargets.ReturnValue)]
    public class JsonIgnoreAttribute : JsonSerializerAttribute
    {
    }
}
