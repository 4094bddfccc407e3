// Stand-in for the CommandLine parser library's option attributes (old 1.x API): an option's
// short and long name, the example value that the help shows, and its help text.
using System;

namespace CommandLine
{
    public abstract class BaseOptionAttribute : Attribute
    {
        protected BaseOptionAttribute(string shortName, string longName, string shortExample)
        {
            ShortName = shortName;
            LongName = longName;
            ShortExample = shortExample;
        }

        public string ShortName { get; }

        public string LongName { get; }

        /// <summary>
        /// The placeholder of the option's value in the help, such as "lang"; null for a switch.
        /// </summary>
        public string ShortExample { get; }

        public string HelpText { get; set; }
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class OptionAttribute : BaseOptionAttribute
    {
        public OptionAttribute(string shortName, string longName, string shortExample)
            : base(shortName, longName, shortExample)
        {
        }
    }

    /// <summary>
    /// An option whose value is a list, its items separated by Separator.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class OptionListAttribute : OptionAttribute
    {
        public OptionListAttribute(string shortName, string longName, string shortExample, char separator)
            : base(shortName, longName, shortExample)
        {
            Separator = separator;
        }

        public char Separator { get; }
    }

    /// <summary>
    /// Marks the method that shows the options' help.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class HelpOptionAttribute : Attribute
    {
        public string HelpText { get; set; }
    }
}
