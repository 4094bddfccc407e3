/*
 * Decides read access for a batch of items by asking SecurityAccess which of them the user holds
 * "GENERIC_READ" on, and keeps no cache. Close, FetchCache and ClearCache do nothing. The
 * single-item overload wraps its arguments in one-element arrays and returns the first answer. The
 * batch overload validates the arrays, chooses the sid and resolves each id/type pair to a
 * configuration Item. It then maps the returned permission list back to the input positions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.EventServer.Common.Domain;
using VideoOS.EventServer.Common.Domain.UserValidation;
using VideoOS.Platform;
using VideoOS.Platform.Util;
using VideoOS.Common.UserAuthentication;

namespace VideoOS.EventServer.Security.Authorization
{
    using Configuration = VideoOS.Platform.Configuration;
    public class DRARIVELItemAuthorization : IItemAuthorization
    {
        public DRARIVELItemAuthorization()
        {
        }

        public void Close()
        {
        }

        public AuthorizationType CheckAuthorization(IUser user, Guid type, string id, bool forceCheck)
        {
            return CheckAuthorization(user, new Guid[] { type }, new string[] { id }, forceCheck)[0];
        }

        public AuthorizationType[] CheckAuthorization(IUser user, Guid[] types, string[] ids, bool forceCheck)
        {
            if (user == null)
                throw new ArgumentNullException("user");
            if (types == null)
                throw new ArgumentNullException("types");
            if (ids == null)
                throw new ArgumentNullException("ids");
            if (types.Length == 0)
                throw new ArgumentException("Nothing to check, types.Length == 0", "types");
            if (ids.Length == 0)
                throw new ArgumentException("Nothing to check, ids.Length == 0", "ids");
            if (types.Length != ids.Length)
                throw new ArgumentException("Mismatch in types and ids length, types.Length != ids.Length", "types");

            string sid = user.Sid;
            // For User-type accounts with an internal SID, the user's Guid text is sent as the sid
            // instead.
            if (user.Type.Equals(UserType.User) && InternalSID.IsInternalSid(sid))
            {
                sid = user.Guid.ToString();
            }

            List<string> memberOf = new List<string>(user.MemberOf != null ? user.MemberOf : new String[0]);
            // Every slot starts as Unknown, so an id whose Item cannot be found in Configuration
            // stays Unknown rather than Denied.
            AuthorizationType[] result = ids.ToList().ConvertAll(x => AuthorizationType.Unknown).ToArray();

            // API users with an internal SID are denied every item without any permission lookup.
            if (user.Type.Equals(UserType.API) && InternalSID.IsInternalSid(sid))
            {
                for (int i = 0; i < result.Length; i++)
                {
                    result[i] = AuthorizationType.Denied;
                }
                return result;
            }
            else if (ids.Length == 0)
            {
                return result;
            }

            // Each found Item is paired with its input position so that results can be written
            // back to the right slot after the missing ones are dropped.
            List<Tuple<Item, int>> itemIndexList = new List<Tuple<Item, int>>();
            for (int i = 0; i < ids.Length; i++)
            {
                // new Guid throws FormatException for an id that is not Guid text, which aborts
                // the whole batch.
                Item item = Configuration.Instance.GetItem(new Guid(ids[i]), types[i]);
                if (item != null)
                    itemIndexList.Add(new Tuple<Item, int>(item, i));
            }

            // With ids [a, b, c], where b is not in the configuration and only a is permitted, the
            // result is [Allowed, Unknown, Denied]; the HashSet makes each membership test cheap.
            HashSet<Item> whiteList = new HashSet<Item>(SecurityAccess.BuildPermissionList(itemIndexList.ConvertAll(x => x.Item1), "GENERIC_READ", sid, memberOf));

            for (int i = 0; i < itemIndexList.Count; i++)
            {
                int index = itemIndexList[i].Item2; // index into incoming itemList
                Item item = itemIndexList[i].Item1;
                result[index] = whiteList.Contains(item) ? AuthorizationType.Allowed : AuthorizationType.Denied;
            }

            return result;
        }

        public void FetchCache(IUser user)
        {
        }

        public void ClearCache(IUser user)
        {
        }
    }
}
