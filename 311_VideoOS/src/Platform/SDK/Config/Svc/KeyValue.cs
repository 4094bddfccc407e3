/*
 * Holds a settable key and value. It is filled either from an IKeyValue at construction or field
 * by field after the parameterless constructor.
 */
using VideoOS.Platform.SDK.Interface;

#pragma warning disable 1591

namespace VideoOS.Platform.SDK.Config.Svc
{
    /// <summary>
    /// Copy of KeyValue for the Add-On Designer.
    /// </summary>
    public class KeyValue
    {
        public string Key { get; set; }
        public string Value { get; set; }

        public KeyValue(IKeyValue keyValue)
        {
            Key = keyValue.Key;
            Value = keyValue.Value;
        }

        public KeyValue()
        {
        }
    }
}
