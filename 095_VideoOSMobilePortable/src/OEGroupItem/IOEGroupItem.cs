/*
 * Group item that reports its member count and lists its members; members are IOEGroupItem too, so
 * groups can nest.
 */
using System.Collections.Generic;

namespace VideoOS.Mobile.Portable.OEGroupItem
{
    public interface IOEGroupItem
	{
		int GetMembersCount();

        List<IOEGroupItem> GetMembersList();
	}
}
