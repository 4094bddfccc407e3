namespace VideoOS.Mobile.Push.Apns.Json
{
    using System;

    /// <summary>
    /// The JsonIgnoreAttribute class
    /// </summary>
    [AttributeUsage (AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public class JsonIgnoreAttribute: JsonSerializerAttribute
    {
        /// <summary>
        /// Default construcor.
        /// </summary>
        public JsonIgnoreAttribute ()
        {
        }
    }
}
