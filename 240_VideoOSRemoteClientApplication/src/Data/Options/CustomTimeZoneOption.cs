using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Security;
using System.Xml;

using VideoOS.Common.SharedComponent.Options;

namespace VideoOS.RemoteClient.Application.Data.Options;

/// <summary>
/// TimezoneOption
/// </summary>
public class CustomTimeZoneOption : OptionBase
{
    /// <summary>
    /// Value changes only through SetValue, so dirty tracking cannot be bypassed.
    /// </summary>
    public TimeZoneInfo Value { get; private set; }
    public TimeZoneInfo ServerValue { get; set; }

    /// <summary>
    /// Gets the available time zones.
    /// </summary>
    public static IList<TimeZoneInfo> AvailableTimeZones
    {
        get
        {
            // Builds a fresh list on every access.
            IEnumerable<TimeZoneInfo> list = TimeZoneInfo.GetSystemTimeZones().Select(ti => ti);
            return list.ToList();
        }
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="CustomTimeZoneOption"/> class.
    /// </summary>
    /// <param name="optionId">The option id.</param>
    /// <param name="optionGroup">The option group.</param>
    /// <param name="displayTitle">The display title as an array in different language.</param>
    /// <param name="defaultValue">The default value from the value array.</param>
    /// <param name="order">The order.</param>
    public CustomTimeZoneOption(OptionId optionId, OptionGroup optionGroup, string displayTitle, TimeZoneInfo defaultValue, int order)
        : base(optionId, optionGroup, displayTitle, order)
    {
        Value = defaultValue;
        ServerValue = defaultValue;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="CustomTimeZoneOption"/> class.
    /// </summary>
    /// <param name="optionId">The option id.</param>
    /// <param name="optionGroup">The option group.</param>
    /// <param name="displayTitle">The display title as an array in different language.</param>
    /// <param name="defaultValue">The default value from the value array.</param>
    /// <param name="order">The order.</param>
    public CustomTimeZoneOption(OptionId optionId, OptionGroup optionGroup, string[] displayTitle, TimeZoneInfo defaultValue, int order)
        : base(optionId, optionGroup, displayTitle, order)
    {
        Value = defaultValue;
        ServerValue = defaultValue;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="CustomTimeZoneOption"/> class.
    /// </summary>
    /// <param name="optionId">The option id.</param>
    /// <param name="optionGroup">The option group.</param>
    /// <param name="displayTitle">The display title as an array in different language.</param>
    /// <param name="defaultValue">The default value from the value array.</param>
    /// <param name="order">The order.</param>
    /// <param name="readOnly">if set to <c>true</c> the option will not appear in the options dialog.</param>
    public CustomTimeZoneOption(OptionId optionId, OptionGroup optionGroup, string[] displayTitle, TimeZoneInfo defaultValue, int order, bool readOnly)
        : base(optionId, optionGroup, displayTitle, order, readOnly)
    {
        Value = defaultValue;
        ServerValue = defaultValue;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="CustomTimeZoneOption"/> class.
    /// </summary>
    /// <param name="optionId">The option id.</param>
    /// <param name="optionGroup">The option group.</param>
    /// <param name="displayTitle">The display title as an array in different language.</param>
    /// <param name="defaultValue">The default value from the value array.</param>
    /// <param name="order">The order.</param>
    /// <param name="readOnly">if set to <c>true</c> the option will not appear in the options dialog.</param>
    /// <param name="hideInOptionsDialog">if set to <c>true</c> this {<see cref="OptionBase"/>} will not be shown in the options dialog.</param>
    public CustomTimeZoneOption(OptionId optionId, OptionGroup optionGroup, string[] displayTitle, TimeZoneInfo defaultValue, int order, bool readOnly, bool hideInOptionsDialog)
        : base(optionId, optionGroup, displayTitle, order, readOnly, hideInOptionsDialog)
    {
        Value = defaultValue;
        ServerValue = defaultValue;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="CustomTimeZoneOption"/> class.
    /// </summary>
    /// <param name="optionId">The option id.</param>
    /// <param name="optionGroup">The option group.</param>
    /// <param name="displayTitle">The display title as an array in different language.</param>
    /// <param name="defaultValue">The default value from the value array.</param>
    /// <param name="order">The order.</param>
    /// <param name="readOnly">if set to <c>true</c> the option will not appear in the options dialog.</param>
    /// <param name="hideInOptionsDialog">if set to <c>true</c> this {<see cref="OptionBase"/>} will not be shown in the options dialog.</param>
    /// <param name="availableOnServer">if set to <c>true</c> the option can also be overridden by the server.</param>
    /// <param name="serverValue">The server value.</param>
    /// <param name="followServer">if set to <c>true</c> the value will be synchronized with the server.</param>
    public CustomTimeZoneOption(OptionId optionId, OptionGroup optionGroup, string[] displayTitle, TimeZoneInfo defaultValue, int order, bool readOnly, bool hideInOptionsDialog, bool availableOnServer, TimeZoneInfo serverValue, FollowServerType followServer)
        : base(optionId, optionGroup, displayTitle, order, readOnly, hideInOptionsDialog, availableOnServer, followServer)
    {
        Value = defaultValue;
        ServerValue = serverValue;
    }

    /// <summary>
    /// Sets the value time zone.
    /// </summary>
    public virtual void SetValue(TimeZoneInfo newValue)
    {
        // Reference comparison: an equal zone held in another instance still counts as a change.
        if (!ReferenceEquals(Value, newValue))
        {
            Value = newValue;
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
        var cloneOption = new CustomTimeZoneOption(OptionId, OptionGroup, DisplayTitle, Value, Order, ReadOnly, HideInOptionsDialog, AvailableOnServer, ServerValue, FollowServer);
        return cloneOption;
    }
    #endregion IClonable implementation, for disposable object wrapper support

    protected override bool ApplyOptionValue(OptionBase other)
    {
        var otherTimeZoneOption = (CustomTimeZoneOption)other;
        // Unlike SetValue this uses Equals, so an equal zone is not applied and not reported.
        if (!otherTimeZoneOption.Value.Equals(Value))
        {
            SetValue(otherTimeZoneOption.Value);
            return true;
        }
        return false;
    }

    public override bool ApplyServerValue()
    {
        //note that this type is expected to dirty changed so inverting the comparison to what actually is expected in order to do so
        var isDirty = !ReferenceEquals(Value, ServerValue);
        SetValue(ServerValue);
        return isDirty;
    }

    /// <summary>
    /// Gets the display string.
    /// </summary>
    /// <param name="value">The value.</param>
    protected virtual string GetDisplayString(int value)
    {
        return value.ToString(CultureInfo.CurrentCulture);
    }


    protected override void SerializeChildren(XmlWriter xmlTextWriter)
    {
        // Stores the zone id, which FindTimeZoneFromId reads back on load.
        xmlTextWriter.WriteAttributeString("value", Value.Id);
    }

    [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope", Justification = "Not relevant in this case")]
    protected override void DeserializeChildren(XmlNode xmlNode)
    {
        string id = xmlNode.Attributes["value"].InnerText;
        // Unknown or blank ids load as the local zone rather than failing.
        TimeZoneInfo timeZone = FindTimeZoneFromId(id);
        SetValue(timeZone);
    }

    /// <summary>
    /// Sets the value from id.
    /// </summary>
    /// <param name="id">The id.</param>
    public virtual void SetValueFromId(string id)
    {
        TimeZoneInfo timeZone = FindTimeZoneFromId(id);
        SetValue(timeZone);
    }

    /// <summary>
    /// Sets the server value from id.
    /// </summary>
    /// <param name="id">The id.</param>
    public virtual void SetServerValueFromId(string id)
    {
        TimeZoneInfo timeZone = FindTimeZoneFromId(id);

        // Assigned directly, so the current value and dirty flag stay unchanged.
        ServerValue = timeZone;
    }

    /// <summary>
    /// Never throws for lookup failures; blank, unknown, invalid or inaccessible ids all give the
    /// local zone.
    /// </summary>
    protected virtual TimeZoneInfo FindTimeZoneFromId(string id)
    {
        if (string.IsNullOrWhiteSpace(id))
            return TimeZoneInfo.Local;

        try
        {
            TimeZoneInfo tz = TimeZoneInfo.FindSystemTimeZoneById(id);
            return tz;
        }
        catch (TimeZoneNotFoundException)
        {
            return TimeZoneInfo.Local;
        }
        catch (InvalidTimeZoneException)
        {
            return TimeZoneInfo.Local;
        }
        catch (ArgumentNullException)
        {
            return TimeZoneInfo.Local;
        }
        catch (ArgumentException)
        {
            return TimeZoneInfo.Local;
        }
        catch (SecurityException)
        {
            return TimeZoneInfo.Local;
        }
    }
}
