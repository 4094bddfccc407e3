/*
 * Validates a token by posting it to a token validation endpoint on the given server and turning
 * the XML reply into a UserId, including the groups the user belongs to. DoRequest overrides the
 * request step of the base TokenValidation and uses the base DoRequestDocument for the HTTP call.
 * The constructor only hands the cache on to the base. A null return means either that the token
 * was not accepted or that the call failed, and the reason is only logged.
 */
using System;
using System.Xml;
using System.Text;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Security;

using VideoOS.EventServer.UserValidation;
using VideoOS.Event.Server.UserValidation.Data;
using VideoOS.Event.Server.Communication.Enterprise;
using VideoOS.Event.Server.Utils;

using InternalSID = VideoOS.EventServer.Common.Domain.UserValidation.InternalSID;
namespace VideoOS.Event.Server.UserValidation
{
    using Loggers = VideoOS.Event.Server.Utils.Loggers;
    public class TokenValidationEx : TokenValidation
    {
        public TokenValidationEx(IUserIdCache userIdCache)
                : base(userIdCache)
        {
        }

        /// <summary>
        /// Gets a UserId object representing the token.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionsTypes")]
        protected override UserId DoRequest(Uri uri, string tokenString)
        {
            // Any exception, whether from the request or from reading the reply, is logged at
            // debug level and turns into a null result.
            try
            {
                // Change path
                UriBuilder builder = new UriBuilder(uri);
                builder.Path = "tokenvalidationex.xml";

                // build post data
                string postData = string.Format(CultureInfo.InvariantCulture, "inputxml=<methodcall><token>{0}</token><retrievegroups /></methodcall>", SecurityElement.Escape(tokenString));

                // do request
                XmlDocument resultXml = DoRequestDocument(builder.Uri, "POST", Encoding.UTF8.GetBytes(postData));

                // create user result
                XmlElement nameElement = resultXml.SelectSingleNode("methodresponse/name") as XmlElement;
                XmlElement sidElement = resultXml.SelectSingleNode("methodresponse/sid") as XmlElement;
                XmlElement displayNameElement = resultXml.SelectSingleNode("methodresponse/displayname") as XmlElement;
                XmlElement typeElement = resultXml.SelectSingleNode("methodresponse/type") as XmlElement;
                XmlElement idElement = resultXml.SelectSingleNode("methodresponse/guid") as XmlElement;
                XmlNodeList retrievedGroups = resultXml.SelectNodes("methodresponse/retrievedgroups/group");
                // A non-empty name marks success. Without one, the reply is treated as a
                // rejection.
                if (nameElement != null && !string.IsNullOrEmpty(nameElement.InnerText))
                {
                    // Construct UserId
                    UserId userId = new UserId();
                    userId.Name = nameElement.InnerText;
                    if (sidElement != null && !string.IsNullOrEmpty(sidElement.InnerText))
                    {
                        userId.Sid = sidElement.InnerText;
                    }
                    else
                    {
                        // When the server sends no SID, one is derived from the name, the same way
                        // basic users get one.
                        userId.Sid = Utils.InternalSID.CreateBasicUserInternalSid(userId.Name);
                    }

                    if (displayNameElement != null)
                        userId.DisplayName = displayNameElement.InnerText;
                    if (typeElement != null)
                    {
                        // The type text is compared in upper case, so aduser and ADUser both map
                        // to WindowsUser. An unrecognised value gives InvalidIdentity, while a
                        // missing type element leaves Type at the UserId default.
                        switch (typeElement.InnerText.ToUpperInvariant())
                        {
                            case "BASICUSER":
                                userId.Type = UserIdType.BasicUser;
                                break;
                            case "ADUSER":
                                userId.Type = UserIdType.WindowsUser;
                                break;
                            case "ADGROUP":
                                userId.Type = UserIdType.WindowsGroup;
                                break;
                            default:
                                userId.Type = UserIdType.InvalidIdentity;
                                break;
                        }
                    }
                    // IMPORTANT: The guid is the essential link for detecting evvery single statement about a user or group of users!!
                    if (userId.Type == UserIdType.WindowsUser && EnterpriseUtils.IsNetworkService(userId.Sid))
                    {
                        // A Windows user that is the network service account gets the fixed
                        // NetworkServiceID, whatever guid the reply holds. Otherwise, a guid that
                        // fails to parse leaves Guid untouched.
                        userId.Guid = EnterpriseUtils.NetworkServiceID;
                    }
                    else if (idElement != null && System.Guid.TryParse(idElement.InnerText, out Guid guid))
                    {
                        userId.Guid = guid;
                    }

                    // MemberOf takes the group texts in reply order. When the reply lists no group
                    // elements, it becomes an empty array.
                    if (retrievedGroups != null)
                    {
                        // List of string
                        string[] memberOf = new string[retrievedGroups.Count];
                        for (int i = 0; i < retrievedGroups.Count; i++)
                            memberOf[i] = retrievedGroups[i].InnerText;
                        userId.MemberOf = memberOf;
                    }

                    return userId;
                }
                else
                {
                    // log result code
                    XmlElement resultElement = resultXml.SelectSingleNode("methodresponse/result") as XmlElement;
                    XmlElement errorElement = resultXml.SelectSingleNode("methodresponse/errorid") as XmlElement;
                    // The result and error codes are logged only when both are present. The method
                    // then falls through to return null.
                    if (resultElement != null && errorElement != null)
                    {
                        Loggers.Log.Info("TokenValidationEx", string.Format(CultureInfo.InvariantCulture, "Token validation failed with result: {0}, error: {1}", resultElement.InnerText, errorElement.InnerText));
                    }
                }
            }
            catch (Exception ex)
            {
                Loggers.Log.Debug("TokenValidationEx", string.Format(CultureInfo.InvariantCulture, "Error validating token with error: {0}", ex.Message));
            }

            // This is reached after a rejected token or a caught exception.
            return null;
        }
    }
}
