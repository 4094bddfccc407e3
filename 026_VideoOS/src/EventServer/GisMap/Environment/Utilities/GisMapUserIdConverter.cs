/*
 * Turns arrays of map-side user ids back into event server UserId arrays, for use by the audit
 * logger and the permission manager.
 */
namespace VideoOS.EventServer.GisMap.Environment.Utilities
{
    using System;
    using System.Collections.Generic;

    using VideoOS.EventServer.GisMap.Environment.Data;

    public static class GisMapUserIdConverter
    {
        /// <summary>
        /// A null input throws ArgumentNullException, and an empty array gives an empty array.
        /// Order is kept. A single element that is not a GisMapUserId, including a null element,
        /// throws InvalidOperationException and discards the whole conversion.
        /// </summary>
        public static VideoOS.Event.Server.UserValidation.Data.UserId[] ConvertUserId(Interface.Data.UserId[] userIds)
        {
            if (userIds == null) throw new ArgumentNullException("userIds");
            var list = new List<VideoOS.Event.Server.UserValidation.Data.UserId>();
            foreach (var userId in userIds)
            {
                var gisMapUserId = userId as GisMapUserId;
                if (gisMapUserId != null)
                {
                    list.Add(gisMapUserId.ConvertFromGisMapUserId());
                }
                else
                    throw new InvalidOperationException("UserId is not a GisMapUserId, unable to continue.");
            }
            return list.ToArray();
        }
    }
}
