using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Xml;

using VideoOS.Common.SharedComponent.Options;

namespace VideoOS.RemoteClient.Application.Data.Options;

/// <summary>
/// CustomOption has an array of CustomOptionValues as definitions.
/// </summary>
public class CustomOption : OptionBase
{
    /// <summary>
    /// The array passed in is kept as is; Values hands the same array out to callers.
    /// </summary>
    private readonly CustomOptionValue[] _values;
    protected CustomOptionValue _defaultValue;
    protected CustomOptionValue _value;
    protected CustomOptionValue _serverValue;

    /// <summary>
    /// The array of possible values.
    /// </summary>
    public virtual IList<CustomOptionValue> Values
    {
        get { return _values; }
    }

    /// <summary>
    /// The currently selected value.
    /// </summary>
    public virtual CustomOptionValue Value
    {
        get { return _value; }
    }

    /// <summary>
    /// Value from VMS server
    /// </summary>
    public virtual CustomOptionValue ServerValue
    {
        get { return _serverValue; }
        set { _serverValue = value; }
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="CustomOption"/> class.
    /// </summary>
    /// <param name="optionId">The option id.</param>
    /// <param name="optionGroup">The option group.</param>
    /// <param name="displayTitle">The display title as an array in different language.</param>
    /// <param name="values">The values.</param>
    /// <param name="defaultValue">The default value from the value array.</param>
    /// <param name="order">The order.</param>
    public CustomOption(OptionId optionId, OptionGroup optionGroup, string displayTitle, CustomOptionValue[] values, CustomOptionValue defaultValue, int order)
        : base(optionId, optionGroup, displayTitle, order)
    {
        _values = values;
        _defaultValue = defaultValue;
        // Current and server value both start at the default, so a fresh option is not dirty and
        // matches the server.
        _value = defaultValue;
        _serverValue = defaultValue;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="CustomOption"/> class.
    /// </summary>
    /// <param name="optionId">The option id.</param>
    /// <param name="optionGroup">The option group.</param>
    /// <param name="displayTitle">The display title as an array in different language.</param>
    /// <param name="values">The values.</param>
    /// <param name="defaultValue">The default value from the value array.</param>
    /// <param name="order">The order.</param>
    public CustomOption(OptionId optionId, OptionGroup optionGroup, string[] displayTitle, CustomOptionValue[] values, CustomOptionValue defaultValue, int order)
        : base(optionId, optionGroup, displayTitle, order)
    {
        _values = values;
        _defaultValue = defaultValue;
        _value = defaultValue;
        _serverValue = defaultValue;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="CustomOption"/> class.
    /// </summary>
    /// <param name="optionId">The option id.</param>
    /// <param name="optionGroup">The option group.</param>
    /// <param name="displayTitle">The display title as an array in different language.</param>
    /// <param name="values">The values.</param>
    /// <param name="defaultValue">The default value from the value array.</param>
    /// <param name="order">The order.</param>
    /// <param name="readOnly">if set to <c>true</c> the option will not appear in the options dialog.</param>
    public CustomOption(OptionId optionId, OptionGroup optionGroup, string[] displayTitle, CustomOptionValue[] values, CustomOptionValue defaultValue, int order, bool readOnly)
        : base(optionId, optionGroup, displayTitle, order, readOnly)
    {
        _values = values;
        _defaultValue = defaultValue;
        _value = defaultValue;
        _serverValue = defaultValue;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="CustomOption"/> class.
    /// </summary>
    /// <param name="optionId">The option id.</param>
    /// <param name="optionGroup">The option group.</param>
    /// <param name="displayTitle">The display title as an array in different language.</param>
    /// <param name="values">The values.</param>
    /// <param name="defaultValue">The default value from the value array.</param>
    /// <param name="order">The order.</param>
    /// <param name="readOnly">if set to <c>true</c> the option will not appear in the options dialog.</param>
    /// <param name="hideInOptionsDialog">if set to <c>true</c> this {<see cref="OptionBase"/>} will not be shown in the options dialog.</param>
    public CustomOption(OptionId optionId, OptionGroup optionGroup, string displayTitle, CustomOptionValue[] values, CustomOptionValue defaultValue, int order, bool readOnly, bool hideInOptionsDialog)
        : base(optionId, optionGroup, displayTitle, order, readOnly, hideInOptionsDialog)
    {
        _values = values;
        _defaultValue = defaultValue;
        _value = defaultValue;
        _serverValue = defaultValue;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="CustomOption"/> class.
    /// </summary>
    /// <param name="optionId">The option id.</param>
    /// <param name="optionGroup">The option group.</param>
    /// <param name="displayTitle">The display title as an array in different language.</param>
    /// <param name="values">The values.</param>
    /// <param name="defaultValue">The default value from the value array.</param>
    /// <param name="order">The order.</param>
    /// <param name="readOnly">if set to <c>true</c> the option will not appear in the options dialog.</param>
    /// <param name="hideInOptionsDialog">if set to <c>true</c> this {<see cref="OptionBase"/>} will not be shown in the options dialog.</param>
    public CustomOption(OptionId optionId, OptionGroup optionGroup, string[] displayTitle, CustomOptionValue[] values, CustomOptionValue defaultValue, int order, bool readOnly, bool hideInOptionsDialog)
        : base(optionId, optionGroup, displayTitle, order, readOnly, hideInOptionsDialog)
    {
        _values = values;
        _defaultValue = defaultValue;
        _value = defaultValue;
        _serverValue = defaultValue;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="CustomOption"/> class.
    /// </summary>
    /// <param name="optionId">The option id.</param>
    /// <param name="optionGroup">The option group.</param>
    /// <param name="displayTitle">The display title as an array in different language.</param>
    /// <param name="values">The values.</param>
    /// <param name="defaultValue">The default value from the value array.</param>
    /// <param name="order">The order.</param>
    /// <param name="readOnly">if set to <c>true</c> the option will not appear in the options dialog.</param>
    /// <param name="hideInOptionsDialog">if set to <c>true</c> this {<see cref="OptionBase"/>} will not be shown in the options dialog.</param>
    /// <param name="availableOnServer">if set to <c>true</c> the option can also be overridden by the server.</param>
    /// <param name="serverValue">The server value.</param>
    /// <param name="followServer">if set to <c>true</c> the value will be synchronized with the server.</param>
    public CustomOption(OptionId optionId, OptionGroup optionGroup, string[] displayTitle, CustomOptionValue[] values, CustomOptionValue defaultValue, int order, bool readOnly, bool hideInOptionsDialog, bool availableOnServer, CustomOptionValue serverValue, FollowServerType followServer)
        : base(optionId, optionGroup, displayTitle, order, readOnly, hideInOptionsDialog, availableOnServer, followServer)
    {
        _values = values;
        _defaultValue = defaultValue;
        _value = defaultValue;
        // Only this overload takes a separate server value; all others copy the default.
        _serverValue = serverValue;
    }

    /// <summary>
    /// Sets the value.
    /// </summary>
    /// <param name="valueId">The value id.</param>
    /// <param name="fallbackToDefaultValue">Set to true to fallback to default value, set to false to throw exception if wrong value is set.</param>
    /// <returns>Whether the {<see cref="OptionBase"/>} had been dirtied.</returns>
    /// <exception cref="System.ArgumentException">
    /// Wrong value
    /// or
    /// Wrong value
    /// </exception>
    public virtual bool SetValue(string valueId, bool fallbackToDefaultValue)
    {
        // SingleOrDefault throws if two entries share this ValueId, so ids must be unique within
        // the array.
        var newValue = _values.SingleOrDefault(x => x.ValueId == valueId);
        if (newValue == null)
        {
            if (fallbackToDefaultValue)
                newValue = _defaultValue;
            else
                throw new ArgumentException("Wrong value");
        }

        // Compared by reference, so only the entry objects from the array count as a change.
        if (!ReferenceEquals(_value, newValue))
        {
            _value = newValue;
            IsDirty = true;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Sets the server value.
    /// </summary>
    /// <param name="valueId">The value id.</param>
    /// <param name="fallbackToDefaultValue">Set to true to fallback to default value, set to false to throw exception if wrong value is set.</param>
    /// <exception cref="System.ArgumentException">Wrong value.</exception>
    public void SetServerValue(string valueId, bool fallbackToDefaultValue)
    {
        // Same lookup as SetValue, but only the server value changes and nothing is marked dirty.
        var newValue = _values.SingleOrDefault(x => x.ValueId == valueId);
        if (newValue == null)
        {
            if (fallbackToDefaultValue)
                newValue = _defaultValue;
            else
                throw new ArgumentException("Wrong value");
        }
        ServerValue = newValue;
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
        // The clone shares the values array and passes the current value as its default, so its
        // fallback target differs from the source's.
        var cloneOption = new CustomOption(OptionId, OptionGroup, DisplayTitle, _values, Value, Order, ReadOnly, HideInOptionsDialog, AvailableOnServer, ServerValue, FollowServer);
        return cloneOption;
    }

    #endregion

    protected override bool ApplyOptionValue(OptionBase other)
    {
        // Matches by ValueId rather than by reference, so both options need the same ids; an
        // unknown id throws.
        return SetValue(((CustomOption)other).Value.ValueId, false);
    }

    public override bool ApplyServerValue()
    {
        // Throws if the server value's id is not in the array.
        return SetValue(ServerValue.ValueId, false);
    }

    protected override void SerializeChildren(XmlWriter xmlTextWriter)
    {
        xmlTextWriter.WriteAttributeString("valueId", _value.ValueId);
    }

    [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", Justification = "This is irrelevant in this case")]
    protected override void DeserializeChildren(XmlNode xmlNode)
    {
        // Saved ids that no longer exist fall back to the default instead of failing the load.
        SetValue(xmlNode.Attributes["valueId"].InnerText, true);
    }
}
