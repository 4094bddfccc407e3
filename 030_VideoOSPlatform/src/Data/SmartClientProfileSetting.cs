/*
 * An immutable setting made of a key, a locked flag and a string value.
 */
namespace VideoOS.Platform.Data
{
    public sealed class SmartClientProfileSetting
    {
        /// <summary>
        /// The key value 0 identifies the custom export path setting.
        /// </summary>
        public const int CustomExportPath = 0;

        public int Key { get; }

        public bool Locked { get; }

        public string Value { get; }

        public SmartClientProfileSetting(int key, bool locked, string value)
        {
            Key = key;
            Locked = locked;
            Value = value;
        }
    }
}
