/*
 * A string option holding a local value and a server value, built on OptionBase, plus a small
 * holder that pairs an enum value with display text. Constructors default both strings to
 * defaultValue except the fullest one, which Clone uses to carry over a distinct server value and
 * every flag. Changes made through SetValue, ApplyOptionValue, ApplyServerValue or
 * DeserializeChildren all pass through LocalSetValue, which sets IsDirty. Serialization stores the
 * value as a value attribute on the Option element.
 */
using System.Xml;

using VideoOS.Common.SharedComponent.Options;

namespace VideoOS.RemoteClient.Application.Data.Options
{
    /// <summary>
    /// Some of these values may also be set on server
    /// </summary>
    public class StringOption : OptionBase
    {
        /// <summary>
        /// Protected so subclasses can read or replace the stored values directly, bypassing
        /// LocalSetValue and its dirty mark.
        /// </summary>
        protected string _value;
        protected string _serverValue;

        public virtual string Value => _value;

        /// <summary>
        /// This property will only be used if FollowServer is true
        /// </summary>
        public virtual string ServerValue
        {
            get => _serverValue; set { _serverValue = value; }
        }

        #region constructor

        public StringOption(OptionId optionId, OptionGroup optionGroup, string displayTitle, string defaultValue, int order)
                : base(optionId, optionGroup, displayTitle, order, false, false, false, FollowServerType.Enabled)
        {
            _value = defaultValue;
            _serverValue = defaultValue;
        }

        public StringOption(OptionId optionId, OptionGroup optionGroup, string[] displayTitle, string defaultValue, int order)
                        : base(optionId, optionGroup, displayTitle, order, false, false, false, FollowServerType.Enabled)
        {
            _value = defaultValue;
            _serverValue = defaultValue;
        }

        public StringOption(OptionId optionId, OptionGroup optionGroup, string[] displayTitle, string defaultValue, int order, bool readOnly)
                        : base(optionId, optionGroup, displayTitle, order, readOnly, false, false, FollowServerType.Enabled)
        {
            _value = defaultValue;
            _serverValue = defaultValue;
        }

        public StringOption(OptionId optionId, OptionGroup optionGroup, string displayTitle, string defaultValue, int order, bool readOnly, bool hideInOptionsDialog)
                        : base(optionId, optionGroup, displayTitle, order, readOnly, hideInOptionsDialog, false, FollowServerType.Enabled)
        {
            _value = defaultValue;
            _serverValue = defaultValue;
        }

        public StringOption(OptionId optionId, OptionGroup optionGroup, string[] displayTitle, string defaultValue, int order, bool readOnly, bool hideInOptionsDialog)
                                : base(optionId, optionGroup, displayTitle, order, readOnly, hideInOptionsDialog, false, FollowServerType.Enabled)
        {
            _value = defaultValue;
            _serverValue = defaultValue;
        }

        /// <summary>
        /// Only this overload accepts availableOnServer, followServer and a server value that
        /// differs from the default.
        /// </summary>
        public StringOption(OptionId optionId, OptionGroup optionGroup, string[] displayTitle, string defaultValue, int order, bool readOnly, bool hideInOptionsDialog, bool availableOnServer, string serverValue, FollowServerType followServer)
                                        : base(optionId, optionGroup, displayTitle, order, readOnly, hideInOptionsDialog, availableOnServer, followServer)
        {
            _value = defaultValue;
            _serverValue = serverValue;
        }

        #endregion constructor

        #region public methods

        public virtual void SetValue(string value)
        {
            LocalSetValue(value);
        }

        public override object Clone()
        {
            return new StringOption(OptionId, OptionGroup, DisplayTitle, Value, Order, ReadOnly, HideInOptionsDialog, AvailableOnServer, ServerValue, FollowServer);
        }

        protected override bool ApplyOptionValue(OptionBase other)
        {
            // Other must be a StringOption, or the cast throws InvalidCastException. Equals here
            // is ordinal and case-sensitive, so "Abc" and "abc" count as a change.
            if (((StringOption)other).Value.Equals(Value) == false)
            {
                SetValue(((StringOption)other).Value);
                return true;
            }

            return false; //no change
        }

        /// <summary>
        /// Set local value based on server value
        /// only relevant for SC
        /// </summary>
        /// <returns>true if changed, if returned server value is different from local</returns>
        public override bool ApplyServerValue()
        {
            // The comparison happens before SetValue. Because SetValue always marks the option
            // dirty, IsDirty becomes true even when this returns false for equal values.
            bool changed = Value.CompareTo(ServerValue) != 0;
            SetValue(ServerValue);
            return changed;
        }

        #endregion public methods

        #region file stuff

        /// <summary>
        /// The single place the local value changes. Overriding it affects every write path,
        /// including loading from XML.
        /// </summary>
        protected virtual void LocalSetValue(string value)
        {
            _value = value;
            IsDirty = true;
        }

        protected virtual string GetDisplayString(string value)
        {
            return value;
        }

        protected override void SerializeChildren(XmlWriter xmlTextWriter)
        {
            // Emitted between OptionBase.Serialize's start and end of the Option element.
            xmlTextWriter.WriteAttributeString("value", _value.ToString());
        }

        protected override void DeserializeChildren(XmlNode xmlNode)
        {
            // Reads back the attribute written by SerializeChildren. If the attribute is absent,
            // the indexer returns null and InnerText throws.
            LocalSetValue((xmlNode.Attributes["value"]).InnerText);
        }

        #endregion file stuff
    }

    /// <summary>
    /// Pairs an enum value with the text to show for it. ToString returns that text, so a control
    /// that displays items through ToString shows DisplayString rather than the enum name.
    /// </summary>
    internal class UIOptionValue
    {
        private System.Enum _enum;
        private string _displayString;

        internal System.Enum EnumValue { get => _enum; set => _enum = value; }

        internal string DisplayString { get => _displayString; set => _displayString = value; }

        public override string ToString() => _displayString;
    }
}
