// Stand-in for the CommandLine parser library's HelpText (old 1.x API): the options that an options
// object declares.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace CommandLine.Text
{
    public class HelpText
    {
        /// <summary>No caller reads the heading back.</summary>
        public HelpText(string heading)
        {
        }

        /// <summary>
        /// The option attributes of the object's fields and properties, in declaration order.
        /// </summary>
        public IList<BaseOptionAttribute> GetOptionList(object options)
        {
            return options.GetType()
                .GetMembers(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)
                .Where(m => m is FieldInfo || m is PropertyInfo)
                .OrderBy(m => m.MetadataToken)
                .Select(m => m.GetCustomAttribute<BaseOptionAttribute>())
                .Where(a => a != null)
                .ToList();
        }
    }
}
