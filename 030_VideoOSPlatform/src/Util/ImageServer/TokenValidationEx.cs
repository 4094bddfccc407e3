/*
 * Validates a token against an image server by posting an XML method call over HTTP and turning
 * the XML reply into a UserIdentification. A reply with a non-empty name yields a user whose SID,
 * display name, type and group names are filled from whichever elements are present. Any other
 * reply is logged if it carries both result and errorid, and null is returned. Exceptions from
 * building the request, sending it or parsing the reply are logged and also give null, so callers
 * only ever get a user or null.
 */
using System;
using System.Security;
using System.Text;
using System.Xml;

namespace VideoOS.Platform.Util.ImageServer
{
    /// <summary>
    /// Token validation
    /// </summary>
    internal class TokenValidationEx : WebRequest
    {
        /// <summary>
        /// Do HTTP request
        /// </summary>
        internal UserIdentification DoRequest(string address, int port, string tokenString)
        {
            try
            {
                UriBuilder builder = new UriBuilder(Uri.UriSchemeHttp, address, port, "/tokenvalidationex.xml");
                Uri uri = builder.Uri;

                // The token is XML-escaped before it goes into the element, so characters such as
                // < or & cannot break the call markup; the empty retrievegroups element pairs with
                // the retrievedgroups/group nodes read from the reply.
                string formData = "inputxml=" +
                                  string.Format("<methodcall><token>{0}</token><retrievegroups /></methodcall>",
                                                SecurityElement.Escape(tokenString));
                XmlDocument doc = DoRequestDocument(uri, "POST", Encoding.UTF8.GetBytes(formData));

                // These XPaths are relative to the document node, so each one matches only under a
                // root methodresponse element; a missing element gives null rather than an
                // exception.
                XmlElement nameEl = doc.SelectSingleNode("methodresponse/name") as XmlElement;
                XmlElement sidEl = doc.SelectSingleNode("methodresponse/sid") as XmlElement;
                XmlElement dispNameEl = doc.SelectSingleNode("methodresponse/displayname") as XmlElement;
                XmlElement typeEl = doc.SelectSingleNode("methodresponse/type") as XmlElement;
                XmlElement guidEl = doc.SelectSingleNode("methodresponse/guid") as XmlElement;
                XmlNodeList groups = doc.SelectNodes("methodresponse/retrievedgroups/group");

                // A non-empty name is the only success signal; without it no user is returned.
                if (nameEl != null && !string.IsNullOrEmpty(nameEl.InnerText))
                {
                    UserIdentification user = new UserIdentification();
                    user.Name = nameEl.InnerText;

                    // SID precedence is a non-empty sid first, then guid even if its text is
                    // empty, and otherwise an internal SID derived from the name.
                    if (sidEl != null && !string.IsNullOrEmpty(sidEl.InnerText))
                        user.Sid = sidEl.InnerText;
                    else if (guidEl != null)
                        user.Sid = guidEl.InnerText; // Basic User sid is its guid
                    else
                        user.Sid =
                            UserIdType.InternalSID.CreateInternalSID(user.
                                                                         Name); // Windows account is not put into AD, use Name_Domain as the id

                    if (dispNameEl != null)
                        user.DisplayName = dispNameEl.InnerText;

                    if (typeEl != null)
                    {
                        // The comparison ignores case through ToLower, so for example "ADUser"
                        // maps to WindowsUser. Both "basic" and "basicuser" mean BasicUser,
                        // unknown text gives InvalidIdentity, and with no type element Type keeps
                        // its default.
                        switch (typeEl.InnerText.ToLower())
                        {
                            case "basicuser":
                                user.Type = UserIdType.UserIDType.BasicUser;
                                break;
                            case "basic":
                                user.Type = UserIdType.UserIDType.BasicUser;
                                break;
                            case "aduser":
                                user.Type = UserIdType.UserIDType.WindowsUser;
                                break;
                            case "adgroup":
                                user.Type = UserIdType.UserIDType.WindowsGroup;
                                break;
                            default:
                                user.Type = UserIdType.UserIDType.InvalidIdentity;
                                break;
                        }
                    }
                    // SelectNodes returns an empty list when nothing matches, so a reply without
                    // groups gives an empty MemberOf array rather than null.
                    if (groups != null)
                    {
                        string[] groupArray = new string[groups.Count];
                        for (int i = 0; i < groups.Count; i++)
                        {
                            groupArray[i] = groups[i].InnerText;

                        }
                        user.MemberOf = groupArray;
                    }

                    return user;
                }
                else
                {
                    XmlElement resultEl = doc.SelectSingleNode("methodresponse/result") as XmlElement;
                    XmlElement errorEl = doc.SelectSingleNode("methodresponse/errorid") as XmlElement;
                    // The failure is logged only when both result and errorid are present;
                    // otherwise null comes back with nothing logged.
                    if (resultEl != null && errorEl != null)
                    {
                        EnvironmentManager.Instance.Log(true, "TokenValidationEx", string.Format("Token validation failed with result: {0}, error: {1}", resultEl.InnerText, errorEl.InnerText));
                    }
                }

            }
            catch (Exception e)
            {
                // Only the exception message is logged, and the exception does not reach the
                // caller.
                EnvironmentManager.Instance.Log(true, "TokenValidationEx", string.Format("Error validating token with error: {0}", e.Message));
            }

            return null;
        }

    }
}
