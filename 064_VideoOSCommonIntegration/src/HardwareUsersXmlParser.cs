/*
 * Parses an XML user list into HardwareUser objects, reading the Username, UserLevel and
 * UserLevelString attributes of each User element under a UserList root.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Definition;

namespace VideoOS.Common.Integration
{
    public static class HardwareUsersXmlParser
    {
        public static IList<HardwareUser> ParseXmlToList(string userListXml)
        {
            List<HardwareUser> hardwareUsers = new List<HardwareUser>();

            XmlDocument xmlDocument = new XmlDocument();
            // Malformed XML makes LoadXml throw XmlException; a document with a different root
            // element just yields an empty list.
            xmlDocument.LoadXml(userListXml);

            XmlNodeList userNodes = xmlDocument.SelectNodes("/UserList/User");

            foreach (XmlNode userNode in userNodes)
            {
                // User elements missing any of the three attributes are skipped without error.
                if (userNode.Attributes["Username"] != null && userNode.Attributes["UserLevel"] != null && userNode.Attributes["UserLevelString"] != null)
                {
                    bool userLevelParsable = Int32.TryParse(userNode.Attributes["UserLevel"].Value, out int userLevelInt);
                    // A non-numeric level becomes Unknown; a numeric one is cast even if no enum
                    // member has that value, so "42" gives (HardwareUserLevel)42.
                    HardwareUserLevel userLevel = (userLevelParsable) ? (HardwareUserLevel)userLevelInt : HardwareUserLevel.Unknown;
                    string userName = userNode.Attributes["Username"].Value;
                    string userLevelString = userNode.Attributes["UserLevelString"].Value;
                    hardwareUsers.Add(new HardwareUser { UserId = userName, UserName = userName, UserLevel = userLevel, UserLevelString = userLevelString});
                }
            }

            return hardwareUsers;
        }
    }
}
