namespace VideoOS.Mobile.Push.Apns.Json
{
    using System;

    /// <summary>
    /// The JsonElementAttribute class will be used for all property for
    /// conversion.
    /// </summary>
    [AttributeUsage (AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public class JsonElementAttribute: JsonSerializerAttribute
    {
        /// <summary>
        /// optional property to specify name of element.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Default construcor.
        /// </summary>
        public JsonElementAttribute ()
        {
        }

        /// <summary>
        /// Construcor with name parameter.
        /// </summary>
        /// <param name="name">JSON element name.</param>
        public JsonElementAttribute (string name)
        {
            // The name is stored as given, with no check, so null or empty values are kept
            // unchanged; the default constructor leaves Name null.
            Name = name;
        }
    }
}
