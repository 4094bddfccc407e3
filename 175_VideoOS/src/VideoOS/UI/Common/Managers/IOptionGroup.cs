using System;
using System.Collections.Generic;
using VideoOS.Common.SharedComponent.Options;

namespace VideoOS.UI.Common.Managers
{
    /// <summary>
    /// A group of options that a component adds to the client's options dialog (240's OptionManager
    /// resolves them all and lists their enum options).
    /// </summary>
    public interface IOptionGroup
    {
        OptionGroup Id { get; }

        string DisplayTitle { get; }

        int HelpId { get; }

        IEnumerable<IOption> Items { get; }
    }

    public interface IOption
    {
        OptionId Id { get; }

        string DisplayTitle { get; }
    }

    public interface IEnumOption : IOption
    {
        Enum DefaultValue { get; }

        string[] LocalizedEnum { get; }
    }

    /// <summary>
    /// A choice among the values of an enum, shown with the localized texts in the enum's order.
    /// </summary>
    public class EnumOption : IEnumOption
    {
        public OptionId Id { get; set; }

        public string DisplayTitle { get; set; }

        public Enum DefaultValue { get; set; }

        public string[] LocalizedEnum { get; set; }
    }
}
