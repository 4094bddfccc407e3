using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Xml;

using VideoOS.Common.SharedComponent.Options;

namespace VideoOS.RemoteClient.Application.Data.Options;

/// <summary>
/// This is a select option that uses an enum datatype
/// </summary>
public class EnumOption : OptionBase
{
    protected Type _enumType;
    protected string[] _localizedEnum;
    protected Enum _value;
    protected Enum _serverValue;
    protected List<Enum> _disabledUIOptionEnums;

    /// <summary>
    /// All members of the enum type, in the order Enum.GetValues returns them.
    /// </summary>
    protected virtual Array Outcome => Enum.GetValues(_enumType);

    public virtual Type EnumType => _enumType;
    public virtual Enum Value => _value;
    public virtual Enum ServerValue
    {
        get { return _serverValue; }
        set
        {
            // The server value must be exactly the option's enum type; a null value throws here.
            if (value.GetType() != _enumType)
                throw new ArgumentException("Wrong type");
            _serverValue = value;
        }
    }

    /// <summary>
    /// Members listed in DisabledUIOptionEnums are left out; a null list shows every member.
    /// </summary>
    internal virtual List<UIOptionValue> UIOptionValue
    {
        get
        {
            List<UIOptionValue> result = new List<UIOptionValue>();
            foreach (Enum value in Outcome)
            {
                if (_disabledUIOptionEnums == null || !_disabledUIOptionEnums.Contains(value))
                    result.Add(new UIOptionValue() { DisplayString = GetDisplayString(value), EnumValue = value });
            }
            return result;
        }
    }

    /// <summary>
    /// Enums that should be disabled in UI
    /// </summary>
    internal virtual List<Enum> DisabledUIOptionEnums
    {
        get { return _disabledUIOptionEnums; }
        set { _disabledUIOptionEnums = value; }
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="EnumOption"/> class.
    /// </summary>
    /// <param name="optionId">The option id.</param>
    /// <param name="optionGroup">The option group.</param>
    /// <param name="displayTitle">The display title.</param>
    /// <param name="defaultValue">The default value.</param>
    /// <param name="localizedEnum">The localized enum.</param>
    /// <param name="order">The order.</param>
    public EnumOption(OptionId optionId, OptionGroup optionGroup, string displayTitle, Enum defaultValue, string[] localizedEnum, int order)
        : base(optionId, optionGroup, displayTitle, order)
    {
        // The enum type comes from the default value, which therefore must not be null.
        _enumType = defaultValue.GetType();
        _value = defaultValue;
        _serverValue = defaultValue;
        _localizedEnum = localizedEnum;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="EnumOption"/> class.
    /// </summary>
    /// <param name="optionId">The option id.</param>
    /// <param name="optionGroup">The option group.</param>
    /// <param name="displayTitle">The display title as an array in different language.</param>
    /// <param name="defaultValue">The default value.</param>
    /// <param name="localizedEnum">The localized enum.</param>
    /// <param name="order">The order.</param>
    public EnumOption(OptionId optionId, OptionGroup optionGroup, string[] displayTitle, Enum defaultValue, string[] localizedEnum, int order)
        : base(optionId, optionGroup, displayTitle, order)
    {
        _enumType = defaultValue.GetType();
        _value = defaultValue;
        _serverValue = defaultValue;
        _localizedEnum = localizedEnum;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="EnumOption"/> class.
    /// </summary>
    /// <param name="optionId">The option id.</param>
    /// <param name="optionGroup">The option group.</param>
    /// <param name="displayTitle">The display title as an array in different language.</param>
    /// <param name="defaultValue">The default value.</param>
    /// <param name="localizedEnum">The localized enum.</param>
    /// <param name="order">The order.</param>
    /// <param name="readOnly">if set to <c>true</c> the option will not appear in the options dialog.</param>
    public EnumOption(OptionId optionId, OptionGroup optionGroup, string[] displayTitle, Enum defaultValue, string[] localizedEnum, int order, bool readOnly)
        : base(optionId, optionGroup, displayTitle, order, readOnly)
    {
        _enumType = defaultValue.GetType();
        _value = defaultValue;
        _serverValue = defaultValue;
        _localizedEnum = localizedEnum;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="EnumOption"/> class.
    /// </summary>
    /// <param name="optionId">The option id.</param>
    /// <param name="optionGroup">The option group.</param>
    /// <param name="displayTitle">The display title as an array in different language.</param>
    /// <param name="defaultValue">The default value.</param>
    /// <param name="localizedEnum">The localized enum.</param>
    /// <param name="order">The order.</param>
    /// <param name="readOnly">if set to <c>true</c> the option will not appear in the options dialog.</param>
    public EnumOption(OptionId optionId, OptionGroup optionGroup, string displayTitle, Enum defaultValue, string[] localizedEnum, int order, bool readOnly, bool hideInOptionsDialog)
        : base(optionId, optionGroup, displayTitle, order, readOnly, hideInOptionsDialog)
    {
        _enumType = defaultValue.GetType();
        _value = defaultValue;
        _serverValue = defaultValue;
        _localizedEnum = localizedEnum;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="EnumOption"/> class.
    /// </summary>
    /// <param name="optionId">The option id.</param>
    /// <param name="optionGroup">The option group.</param>
    /// <param name="displayTitle">The display title as an array in different language.</param>
    /// <param name="defaultValue">The default value.</param>
    /// <param name="localizedEnum">The localized enum.</param>
    /// <param name="order">The order.</param>
    /// <param name="readOnly">if set to <c>true</c> the option will not appear in the options dialog.</param>
    /// <param name="hideInOptionsDialog">if set to <c>true</c> this {<see cref="OptionBase"/>} will not be shown in the options dialog.</param>
    public EnumOption(OptionId optionId, OptionGroup optionGroup, string[] displayTitle, Enum defaultValue, string[] localizedEnum, int order, bool readOnly, bool hideInOptionsDialog)
        : base(optionId, optionGroup, displayTitle, order, readOnly, hideInOptionsDialog)
    {
        _enumType = defaultValue.GetType();
        _value = defaultValue;
        _serverValue = defaultValue;
        _localizedEnum = localizedEnum;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="EnumOption"/> class.
    /// </summary>
    /// <param name="optionId">The option id.</param>
    /// <param name="optionGroup">The option group.</param>
    /// <param name="displayTitle">The display title as an array in different language.</param>
    /// <param name="defaultValue">The default value.</param>
    /// <param name="localizedEnum">The localized enum.</param>
    /// <param name="order">The order.</param>
    /// <param name="readOnly">if set to <c>true</c> the option will not appear in the options dialog.</param>
    /// <param name="hideInOptionsDialog">if set to <c>true</c> this {<see cref="OptionBase"/>} will not be shown in the options dialog.</param>
    /// <param name="availableOnServer">if set to <c>true</c> the option can also be overridden by the server.</param>
    /// <param name="serverValue">The server value.</param>
    /// <param name="followServer">if set to <c>true</c> the value will be synchronized with the server.</param>
    public EnumOption(OptionId optionId, OptionGroup optionGroup, string[] displayTitle, Enum defaultValue, string[] localizedEnum, int order, bool readOnly, bool hideInOptionsDialog, bool availableOnServer, Enum serverValue, FollowServerType followServer, List<Enum> disabledUIOptionEnums)
        : base(optionId, optionGroup, displayTitle, order, readOnly, hideInOptionsDialog, availableOnServer, followServer)
    {
        _enumType = defaultValue.GetType();
        _value = defaultValue;
        _serverValue = serverValue;
        _localizedEnum = localizedEnum;
        _disabledUIOptionEnums = disabledUIOptionEnums;
    }

    public EnumOption(OptionId optionId, OptionGroup optionGroup, string[] displayTitle, Enum defaultValue, string[] localizedEnum, int order, bool readOnly, bool hideInOptionsDialog, bool availableOnServer, FollowServerType followServer)
    : base(optionId, optionGroup, displayTitle, order, readOnly, hideInOptionsDialog, availableOnServer, followServer)
    {
        _enumType = defaultValue.GetType();
        _value = defaultValue;
        _serverValue = defaultValue;
        _localizedEnum = localizedEnum;
    }

    public virtual void SetValue(Enum enumValue)
    {
        // Rejects values of any other enum type so Value always matches EnumType.
        if (enumValue.GetType() != _enumType)
            throw new ArgumentException("Wrong type");
        // Enum values are boxed, so this reference test usually sees a change even for equal
        // values; ApplyOptionValue compares with Equals first.
        if (!ReferenceEquals(_value, enumValue))
        {
            _value = enumValue;
            IsDirty = true;
        }
    }

    #region IClonable implementation, for disposable object wrapper support
    /// <summary>
    /// When implemented in a derived class, creates a new object that is a copy of the current instance.
    /// </summary>
    /// <returns>
    /// A new object that is a copy of this instance.
    /// </returns>
    public override object Clone()
    {
        var cloneOption = new EnumOption(OptionId, OptionGroup, DisplayTitle, Value, _localizedEnum, Order, ReadOnly, HideInOptionsDialog, AvailableOnServer, ServerValue, FollowServer, DisabledUIOptionEnums);
        return cloneOption;
    }
    #endregion

    protected override bool ApplyOptionValue(OptionBase other)
    {
        if (!((EnumOption)other).Value.Equals(Value))
        {
            SetValue(((EnumOption)other).Value);
            return true;
        }
        return false;
    }

    public override bool ApplyServerValue()
    {
        //note that this type is expected to dirty changed so inverting the comparison to what actually is expected in order to do so
        var isDirty = Value.CompareTo(ServerValue) != 0;
        SetValue(ServerValue);
        return isDirty;
    }

    protected virtual void SetValue(string enumString)
    {
        try
        {
            // A name or number not valid for the type is ignored and the current value stays.
            Enum enumValue = (Enum)Enum.Parse(_enumType, enumString);
            SetValue(enumValue);
        }
        catch (ArgumentNullException) { }
        catch (ArgumentException) { }
        catch (OverflowException) { }
    }

    protected virtual string GetDisplayString(Enum value)
    {
        if (value.GetType() != _enumType)
            throw new ArgumentException("Wrong type");

        // Uses the numeric value as an index into the localized names, so they must be in numeric
        // order starting at 0; for example, a member valued 2 shows the third name. Negative
        // values are not checked here.
        int index = Convert.ToInt32(value, CultureInfo.InvariantCulture);
        if (index >= _localizedEnum.Length)
            throw new ArgumentException();

        return _localizedEnum[index];
    }

    protected override void SerializeChildren(XmlWriter xmlTextWriter)
    {
        // Written as the member name, which Enum.Parse reads back on load.
        xmlTextWriter.WriteAttributeString("value", _value.ToString());
    }

    [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", Justification = "This is irrelevant in this case")]
    protected override void DeserializeChildren(XmlNode xmlNode)
    {
        SetValue(xmlNode.Attributes["value"].InnerText);
    }
}
