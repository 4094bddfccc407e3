/*
 * Sorts id/name/value triples into three dictionaries by the prefix of a dotted name. Each entry
 * keeps the text after the first dot as its tag and the property as its value.
 */
namespace VideoOS.Administration.AddIn
{
    using System.Collections.Generic;

    
    public class TagValue
    {
        public string Tag { get; set; }
        public string Value { get; set; }
    }

    public class BasicInfoHelper
    {
        public Dictionary<string, TagValue> Address { get; private set; }
        public Dictionary<string, TagValue> Admin { get; private set; }
        public Dictionary<string, TagValue> Additional { get; private set; }

        public const string AddressKey = "address";
        public const string AdminKey = "admin";
        public const string AdditionalKey = "additional";

        public BasicInfoHelper()
        {
            Address = new Dictionary<string, TagValue>();
            Admin = new Dictionary<string, TagValue>();
            Additional = new Dictionary<string, TagValue>();
        }

        /// <summary>
        /// The part before the first dot picks the dictionary and the second part becomes Tag, so
        /// ("7", "admin.Phone", "555") sets Admin["7"] to Tag "Phone", Value "555". Any further
        /// segments are dropped. A null or undotted name, or a prefix that isn't an exact,
        /// case-sensitive key, adds nothing. A repeated id overwrites the earlier entry.
        /// </summary>
        public void AddInfo(string id, string name, string property)
        {
            if (name != null && name.Contains("."))
            {
                var subText = name.Split('.');
                var type = subText[0];
                switch (type)
                {
                    case AddressKey:
                        Address[id] = new TagValue { Tag = subText[1], Value = property };
                        break;
                    case AdminKey:
                        Admin[id] = new TagValue { Tag = subText[1], Value = property };
                        break;
                    case AdditionalKey:
                        Additional[id] = new TagValue { Tag = subText[1], Value = property };
                        break;
                }
            }
        }
    }
}
