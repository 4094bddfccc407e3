/*
 * Picks the notification entries out of a list of serializable items and converts each one into
 * notification data, keeping input order.
 */
using System.Collections.Generic;
using System.Linq;
using VideoOS.Mobile.Portable.VideoChannel.Params;

namespace VideoOS.Mobile.Portable.MetaChannel.CommEntries
{
	public class SerializableNotificationParams
	{
		public static IEnumerable<NotificationData> GetNotificationParams(IEnumerable<SerializableItem> items)
		{
			// A null list yields null, not an empty sequence.
			if (items == null)
			{
				return null;
			}

			// ToList runs the query at once, so later changes to items don't alter the result.
			return items
				.Where(item => item.GetItemType() == SerializableItemTypes.Notification)
				.Select(item => SerializableNotificationData.GetNotificationData(item))
				.ToList();
		}
	}
}
