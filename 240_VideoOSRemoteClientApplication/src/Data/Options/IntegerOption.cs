using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Xml;

using VideoOS.Common.SharedComponent.Options;

namespace VideoOS.RemoteClient.Application.Data.Options;

/// <summary>
/// This is an integer/number option type.
/// </summary>
public class IntegerOption : OptionBase
{
    protected int _value;
    protected int _serverValue;

    public virtual int Value
    {
        get { return _value; }
    }

    public virtual int ServerValue
    {
        get { return _serverValue; }
        set { _serverValue = value; }
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="IntegerOption"/> class.
    /// </summary>
    /// <param name="optionId">The option id.</param>
    /// <param name="optionGroup">The option group.</param>
    /// <param name="displayTitle">The display title.</param>
    /// <param name="defaultValue">The default value.</param>
    /// <param name="order">The order.</param>
    public IntegerOption(OptionId optionId, OptionGroup optionGroup, string displayTitle, int defaultValue, int order)
        : base(optionId, optionGroup, displayTitle, order)
    {
        _value = defaultValue;
        _serverValue = defaultValue;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="IntegerOption"/> class.
    /// </summary>
    /// <param name="optionId">The option id.</param>
    /// <param name="optionGroup">The option group.</param>
    /// <param name="displayTitle">The display title as an array in different language.</param>
    /// <param name="defaultValue">The default value.</param>
    /// <param name="order">The order.</param>
    public IntegerOption(OptionId optionId, OptionGroup optionGroup, string[] displayTitle, int defaultValue, int order)
        : base(optionId, optionGroup, displayTitle, order)
    {
        _value = defaultValue;
        _serverValue = defaultValue;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="IntegerOption"/> class.
    /// </summary>
    /// <param name="optionId">The option id.</param>
    /// <param name="optionGroup">The option group.</param>
    /// <param name="displayTitle">The display title as an array in different language.</param>
    /// <param name="defaultValue">The default value.</param>
    /// <param name="order">The order.</param>
    /// <param name="readOnly">if set to <c>true</c> the option will not appear in the options dialog.</param>
    public IntegerOption(OptionId optionId, OptionGroup optionGroup, string[] displayTitle, int defaultValue, int order, bool readOnly)
        : base(optionId, optionGroup, displayTitle, order, readOnly)
    {
        _value = defaultValue;
        _serverValue = defaultValue;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="IntegerOption"/> class.
    /// </summary>
    /// <param name="optionId">The option id.</param>
    /// <param name="optionGroup">The option group.</param>
    /// <param name="displayTitle">The display title as an array in different language.</param>
    /// <param name="defaultValue">The default value.</param>
    /// <param name="order">The order.</param>
    /// <param name="readOnly">if set to <c>true</c> the option will not appear in the options dialog.</param>
    public IntegerOption(OptionId optionId, OptionGroup optionGroup, string[] displayTitle, int defaultValue, int order, bool readOnly, bool hideInOptionsDialog)
        : base(optionId, optionGroup, displayTitle, order, readOnly, hideInOptionsDialog)
    {
        _value = defaultValue;
        _serverValue = defaultValue;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="IntegerOption"/> class.
    /// </summary>
    /// <param name="optionId">The option id.</param>
    /// <param name="optionGroup">The option group.</param>
    /// <param name="displayTitle">The display title as an array in different language.</param>
    /// <param name="defaultValue">The default value.</param>
    /// <param name="order">The order.</param>
    /// <param name="readOnly">if set to <c>true</c> the option will not appear in the options dialog.</param>
    /// <param name="hideInOptionsDialog">if set to <c>true</c> this {<see cref="OptionBase"/>} will not be shown in the options dialog.</param>
    public IntegerOption(OptionId optionId, OptionGroup optionGroup, string[] displayTitle, int defaultValue, int order, bool readOnly, bool hideInOptionsDialog, bool availableOnServer, int serverValue, FollowServerType followServer)
        : base(optionId, optionGroup, displayTitle, order, readOnly, hideInOptionsDialog, availableOnServer, followServer)
    {
        _value = defaultValue;
        _serverValue = serverValue;
    }

    public virtual void SetValue(int intValue)
    {
        // Marks dirty only on a real change, so setting the same number twice leaves the flag as
        // it was.
        if (_value != intValue)
        {
            _value = intValue;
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
        var cloneOption = new IntegerOption(OptionId, OptionGroup, DisplayTitle, Value, Order, ReadOnly, HideInOptionsDialog, AvailableOnServer, ServerValue, FollowServer);
        return cloneOption;
    }
    #endregion

    /// <summary>
    /// Applies the value from another <see cref="OptionBase"/>.
    /// </summary>
    /// <param name="other">The other option.</param>
    protected override bool ApplyOptionValue(OptionBase other)
    {
        if (!((IntegerOption)other).Value.Equals(Value))
        {
            SetValue(((IntegerOption)other).Value);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Applies the server value.
    /// </summary>
    public override bool ApplyServerValue()
    {
        //note that this type is expected to dirty changed so inverting the comparison to what actually is expected in order to do so
        var isDirty = Value != ServerValue;
        SetValue(ServerValue);
        return isDirty;
    }

    /// <summary>
    /// Sets the value from a string.
    /// </summary>
    /// <param name="intString">The int string.</param>
    protected virtual void SetValue(string intString)
    {
        try
        {
            // Invariant culture matches SerializeChildren, so saved files load the same under any
            // locale.
            var intValue = int.Parse(intString, CultureInfo.InvariantCulture);
            // Invalid or out-of-range text is ignored and the current value stays.
            SetValue(intValue);
        }
        catch (ArgumentNullException) { }
        catch (ArgumentException) { }
        catch (OverflowException) { }
        catch (FormatException) { }
    }

    /// <summary>
    /// Unlike the time zone option, this formats with the invariant culture.
    /// </summary>
    protected virtual string GetDisplayString(int value)
    {
        return value.ToString(CultureInfo.InvariantCulture);
    }


    protected override void SerializeChildren(XmlWriter xmlTextWriter)
    {
        xmlTextWriter.WriteAttributeString("value", _value.ToString(CultureInfo.InvariantCulture));
    }

    [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope", Justification = "Not relevant in this case")]
    protected override void DeserializeChildren(XmlNode xmlNode)
    {
        SetValue(xmlNode.Attributes["value"].InnerText);
    }
}
