/*
 * Groups channel configuration as one AddressConfig section, exposed both as Address and as the
 * only entry in Items. Subclasses reuse this layout and override only GroupName to report a
 * different group name.
 */
using System.Collections.Generic;
using VideoOS.Mobile.Configuration.Section;

namespace VideoOS.Mobile.Configuration.Group
{
    [System.Runtime.Serialization.DataContract]
    public class CommonChannelConfigGroup : IConfigGroup
    {
        [System.Runtime.Serialization.DataMember]
        public AddressConfig Address { get; private set; }

        public CommonChannelConfigGroup()
        {
            Address = new AddressConfig();
            Items = new List<IConfigSection>();
            Items.Add(Address);
        }

        #region IConfigGroup Members

        public List<IConfigSection> Items { get; private set; }

        public virtual string GroupName
        {
            get { return "CommonChannel"; }
        }

        #endregion
    }
}
