/*
 * Describes a named group of configuration sections, exposed as a list of IConfigSection items
 * under GroupName.
 */
using System.Collections.Generic;
using VideoOS.Mobile.Configuration.Section;

namespace VideoOS.Mobile.Configuration.Group
{
    public interface IConfigGroup
    {
        List<IConfigSection> Items
        {
            get;
        }

        string GroupName
        {
            get;
        }
    }
}
