/*
 * Builds the list of system users from the system-defined role hierarchy. The first returned item
 * must be a role folder, its children are roles, and the roles' children are the users. A user
 * item needs Type and DomainAccountName properties, and account names ending in "$" are left out.
 * If the hierarchy has any other shape, the result is an empty list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Platform;

namespace VideoOS.Mobile.Management
{
    /** json format
        [
         {
          "Name" : "User1",
          "Sid" : "S-1-5-21-1702628484-1925003958-281633585-3668"
         },
         {
          "Name" : "User2",
          "Sid" : "S-1-5-21-1748632091-1926805498-477384837-3840"
         },
         {
          "Name" : "SCP2786",
          "Sid" : "S-1-5-21-1748632091-1926805498-477384837-2786"
         }
        ]
    */
    public static class SurveillanceUsersDRARIVELItem
    {
        // get_msxp_client_auth
        const string BasicUser = "BasicUser";
        const string RoleFolderItem = "RoleFolderItem";
        const string UserType = "Type";
        const string DomainAccountName = "DomainAccountName";
        const string Sid = "SID";

        public static List<SurveillanceUser> GetSystemUsers()
        {
            List<SurveillanceUser> users = new List<SurveillanceUser>();
            List<VideoOS.Platform.Item> items = VideoOS.Platform.Configuration.Instance.GetItemsByKind(VideoOS.Platform.Kind.Role, VideoOS.Platform.ItemHierarchy.SystemDefined);

            // Checks the runtime class name of the first item to confirm it is the expected folder
            // before descending. Otherwise the empty list is returned.
            if (items != null && items.Count > 0 && items[0].GetType().Name == RoleFolderItem)
            {
                items = items[0].GetChildren();

                if (items != null && items.Count > 0)
                {
                    //include basic users
                    users.AddRange(items.Where(i => i.GetChildren() != null)
                                            .Select(i => i.GetChildren())
                                            .SelectMany(i => i)
                                            .Where(item => FilterItem(item))
                                            .Select(item => CreateSurveillanceUser(item))
                                            .Distinct());
                }
            }

            return users;
        }

        private static bool FilterItem(VideoOS.Platform.Item item)
        {
            // Items with no property set are skipped instead of throwing, as are domain accounts
            // whose name ends with "$".
            return item.Properties != null && item.Properties.ContainsKey(UserType) 
                    && item.Properties.ContainsKey(DomainAccountName)
                    && !item.Properties[DomainAccountName].EndsWith("$");
        }

        private static SurveillanceUser CreateSurveillanceUser(VideoOS.Platform.Item item)
        {
            // Basic users are named by the item Name and all others by DomainAccountName, which
            // the filter guarantees. The SID property is read with no check, so a user item
            // without it throws.
            return new SurveillanceUser { Name = item.Properties[UserType] == BasicUser ? item.Name :
                                                 item.Properties.ContainsKey(DomainAccountName) ? item.Properties[DomainAccountName] : item.Name,
                                               Sid = item.Properties[Sid], SurveillanceType = item.Properties[UserType]
            };
        }
    }
}
