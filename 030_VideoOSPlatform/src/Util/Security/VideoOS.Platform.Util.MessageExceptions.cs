/*
 * A serializable record of one message parameter: its position Index, Name and Value, plus
 * optional localization data. The three-argument constructor keeps the defaults, Localizable false
 * and ResourceName empty.
 */
namespace VideoOS.Platform.Util.Security {

    using System;

    [System.SerializableAttribute()]
    public class MessageParameter {

        public int Index { get; set; }

        public string Name { get; set; }

        public string Value { get; set; }

        public bool Localizable { get; set; } = false;

        public string ResourceName { get; set; } = string.Empty;

        public MessageParameter(int index, string name, string value) {
            Index = index;
            Name = name;
            Value = value;
        }

        public MessageParameter(int index, string name, string value, bool localizable, string resourceName) {
            Index = index;
            Name = name;
            Value = value;
            Localizable = localizable;
            ResourceName = resourceName;
        }
    }
}
