using System.Collections.Generic;

namespace VideoOS.Mobile.Server.Service.Configuration
{
    // interface to support config item block
    public interface IConfigGroup
    {
        /// <summary>
        /// The sections that make up this group.
        /// </summary>
        List<IConfigSection> Items { get; }
        string GroupName { get; }
    }
}
