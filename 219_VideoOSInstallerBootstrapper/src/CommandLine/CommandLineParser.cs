using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using CommandLine;

namespace VideoOS.Installer.CommandLine
{
    /// <summary>
    /// Parses the installer's command line into an options object.
    /// </summary>
    public interface ICommandLineParser
    {
        /// <summary>
        /// Sets the options object's option fields from the arguments; false when an argument is
        /// refused.
        /// </summary>
        bool ParseArguments(string[] args, object options);
    }

    /// <summary>
    /// Reads "--name" switches and "--name=value" options (or "--name value"; "-x" for an option
    /// with a short name) into the fields and properties that carry an Option attribute. A string
    /// field takes the value, a bool field is set by the switch, an int field takes a number and a
    /// list field (OptionList) takes the value split at its separator. Names are case-sensitive.
    /// Every refused argument is reported on the error writer, and then ParseArguments returns
    /// false; the options that were read stay set.
    /// </summary>
    public class CommandLineParser : ICommandLineParser
    {
        private readonly TextWriter _errorWriter;

        public CommandLineParser()
            : this(Console.Error)
        {
        }

        public CommandLineParser(TextWriter errorWriter)
        {
            _errorWriter = errorWriter;
        }

        public bool ParseArguments(string[] args, object options)
        {
            var members = options.GetType()
                .GetMembers(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)
                .Where(m => m is FieldInfo || m is PropertyInfo)
                .Select(m => new { Member = m, Option = m.GetCustomAttribute<OptionAttribute>() })
                .Where(o => o.Option != null)
                .ToList();

            bool ok = true;
            for (int i = 0; i < args.Length; i++)
            {
                string arg = args[i];
                if (string.IsNullOrEmpty(arg))
                {
                    continue;
                }

                string name;
                string value = null;
                bool isLong = arg.StartsWith("--", StringComparison.Ordinal);
                if (isLong || arg.StartsWith("-", StringComparison.Ordinal))
                {
                    name = arg.Substring(isLong ? 2 : 1);
                    int equals = name.IndexOf('=');
                    if (equals >= 0)
                    {
                        value = name.Substring(equals + 1);
                        name = name.Substring(0, equals);
                    }
                }
                else
                {
                    ok = Refuse("Unexpected argument '{0}'.", arg);
                    continue;
                }

                var match = members.FirstOrDefault(m => isLong ? m.Option.LongName == name : m.Option.ShortName == name);
                if (match == null)
                {
                    ok = Refuse("Unknown option '{0}'.", arg);
                    continue;
                }

                Type type = match.Member is FieldInfo field ? field.FieldType : ((PropertyInfo)match.Member).PropertyType;
                if (type == typeof(bool))
                {
                    if (value != null)
                    {
                        ok = Refuse("The switch '{0}' takes no value.", arg);
                        continue;
                    }
                    SetValue(options, match.Member, true);
                    continue;
                }

                if (value == null)
                {
                    if (i + 1 < args.Length && !args[i + 1].StartsWith("-", StringComparison.Ordinal))
                    {
                        value = args[++i];
                    }
                    else
                    {
                        ok = Refuse("The option '{0}' needs a value.", arg);
                        continue;
                    }
                }

                if (type == typeof(string))
                {
                    SetValue(options, match.Member, value);
                }
                else if (type == typeof(int))
                {
                    int number;
                    if (!int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out number))
                    {
                        ok = Refuse("The option '{0}' needs a number.", arg);
                        continue;
                    }
                    SetValue(options, match.Member, number);
                }
                else if (match.Option is OptionListAttribute list && type.IsAssignableFrom(typeof(List<string>)))
                {
                    SetValue(options, match.Member, value.Split(list.Separator).ToList());
                }
                else
                {
                    ok = Refuse("The option '{0}' has a type that cannot be read.", arg);
                }
            }
            return ok;
        }

        private bool Refuse(string format, string arg)
        {
            _errorWriter?.WriteLine(string.Format(CultureInfo.InvariantCulture, format, arg));
            return false;
        }

        private static void SetValue(object options, MemberInfo member, object value)
        {
            if (member is FieldInfo field)
            {
                field.SetValue(options, value);
            }
            else
            {
                ((PropertyInfo)member).SetValue(options, value);
            }
        }
    }
}
