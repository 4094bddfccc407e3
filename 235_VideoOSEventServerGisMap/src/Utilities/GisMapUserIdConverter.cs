/*
 * Maps an array of user ids to the plugin's IUser objects, converting each element that is a
 * GisMapUserId and keeping the input order.
 */
using System;
using System.Collections.Generic;

using VideoOS.Common.UserAuthentication;
using VideoOS.EventServer.GisMap.Interface.Data;

namespace VideoOS.EventServer.GisMap.Utilities
{
	public static class GisMapUserIdConverter
	{
		public static IUser[] ConvertUserId(UserId[] userIds)
		{
			if (userIds == null)
			{
				throw new ArgumentNullException("userIds");
			}
			
			List<IUser> pluginUserList = new List<IUser>();
			foreach (UserId userId in userIds)
			{
				GisMapUserId gisMapUserId = userId as GisMapUserId;
				if (gisMapUserId != null)
				{
					pluginUserList.Add(gisMapUserId.ConvertFromGisMapUserId());
				}
				else
				{
					// One element of any other type, or a null element, fails the whole
					// conversion, so no partial array is ever returned.
					throw new InvalidOperationException("UserId is not a GisMapUserId, unable to continue.");
				}
			}

			return pluginUserList.ToArray();
		}
	}
}
