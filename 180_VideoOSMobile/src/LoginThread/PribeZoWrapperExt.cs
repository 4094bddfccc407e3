/*
 * Wraps logins to the VMS multi-user environment and adds some configuration helpers. Every login
 * overload builds a creator lambda and hands it to LoginDrarivelMultiUserContextExt. That method
 * creates the user context and logs it in, with or without a client type. On any exception it
 * tears the context down and returns null with the exception in an out parameter instead of
 * throwing. UseSingleServerContext chooses which login routine the delegate property returns. The
 * other helpers look up items by id across kinds, save item configuration and read or write an
 * Encrypt property through reflection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.IdentityServer.Common.Utilities.Tokens;
using VideoOS.Mobile.Portable.Utilities;
using VideoOS.Platform;
using VideoOS.Platform.ConfigurationItems;
using VideoOS.Platform.Proxy.ConfigApi;
using VideoOS.Platform.SDK;
using VideoOS.Platform.Util;

namespace VideoOS.Mobile.LoginThread
{
    public static class PribeZoWrapperExt
    {
        public static bool UseSingleServerContext { get; set; }

        /// <summary>
        /// Both returned methods fit LoginMultiUserContext; the non-single-server one drops the
        /// address argument, so a server address only takes effect when UseSingleServerContext is
        /// true.
        /// </summary>
        public static LoginMultiUserContext LoginDrarivelMultiUserContextDelegate
        {
            get
            {
                if (UseSingleServerContext == false)
                    return LoginDrarivelMultiUserContextWrapper;
                else
                    return LoginDrarivelMultiUserSingleServerContext;
            }
        }

        private static UserContext LoginDrarivelMultiUserContextWrapper(string username, string password, bool isAdUser, string clientType, Uri address, out Exception exception)
        {
            return LoginDrarivelMultiUserContext(username, password, isAdUser, clientType, out exception);
        }

        /// <summary>
        /// Login using basic username/password
        /// </summary>
        /// <param name="exception">Output parameter, null if exception did not occur</param>
        /// <returns>Null if exception has occurred, UserContext otherwise</returns>
        public static UserContext LoginDrarivelMultiUserContext(string username, string password, bool isAdUser, string clientType, out Exception exception)
        {
            return LoginDrarivelMultiUserContextExt(out exception, () =>
            {
                return MultiUserEnvironment.CreateUserContext(username, password, isAdUser);
            }, clientType);
        }

        public static UserContext LoginDrarivelMultiUserContext(string username, string password, bool isAdUser, out Exception exception)
        {
            // A null client type makes the Ext method call LoginUserContext without one.
            return LoginDrarivelMultiUserContext(username, password, isAdUser, null, out exception);
        }

        public static UserContext LoginDrarivelMultiUserContext(string clientId, IIdpTokens tokens, string clientType, out Exception exception)
        {
            return LoginDrarivelMultiUserContextExt(out exception, () =>
            {
                return MultiUserEnvironment.CreateUserContext(clientId, tokens);
            }, clientType);
        }

        public static UserContext LoginDrarivelMultiUserContext(string clientId, IIdpTokens tokens, out Exception exception)
        {
            // Unlike the overload above, no client type is passed, so the default null applies.
            return LoginDrarivelMultiUserContextExt(out exception, () =>
            {
                return MultiUserEnvironment.CreateUserContext(clientId, tokens);
            });
        }

        public static UserContext LoginDrarivelMultiUserSingleServerContext(string username, string password, bool isAdUser, string clientType, Uri serverAddress, out Exception exception)
        {
            return LoginDrarivelMultiUserContextExt(out exception, () =>
            {
                return MultiUserEnvironment.CreateSingleServerUserContext(false, username, password, isAdUser, serverAddress);
            }, clientType);
        }


        public delegate UserContext CreateUserContext();

        public delegate UserContext LoginMultiUserContext(string username, string password, bool isAdUser, string clientType, Uri serverAddress, out Exception exception);

        /// <summary>
        /// Example: if userContextCreator throws, retVal is still null and ClearUserContext does
        /// nothing; if LoginUserContext throws, the created context is removed and cleared. In both
        /// cases the caller gets null and the exception rather than a half-logged-in context.
        /// </summary>
        public static UserContext LoginDrarivelMultiUserContextExt(out Exception exception, CreateUserContext userContextCreator, string clientType = null)
        {
            UserContext retVal = null;
            exception = null;
            try
            {
                retVal = userContextCreator();
                if (clientType == null)
                    MultiUserEnvironment.LoginUserContext(retVal);
                else
                    MultiUserEnvironment.LoginUserContext(retVal, clientType);
            }
            catch (Exception ex)
            {
                ClearUserContext(retVal);
                retVal = null;
                exception = ex;
            }
            return retVal;
        }

        public static void ClearUserContext(UserContext userContext)
        {
            // Null is accepted and ignored, which the login path relies on when creating the
            // context itself failed.
            if (userContext != null)
            {
                try
                {
                    MultiUserEnvironment.RemoveUserContext(userContext);
                    AuditLog.AuditLogManager.RemoveUserLog(userContext);
                }
                catch (Exception ex)
                {
                    Portable.Log.Log.Error("PribeZoWrapperExt.ClearUserContext", ex.Message);
                }
                // Kept in its own try so the context is still cleared when removing it from the
                // environment or audit log fails; both failures are only logged.
                try
                {
                    userContext.Clear();
                }
                catch (Exception ex)
                {
                    Portable.Log.Log.Error("PribeZoWrapperExt.ClearUserContext", ex.Message);
                }
            }
        }

        public static void ClearUserContext(ref UserContext userContext)
        {
            ClearUserContext(userContext);
            // Also nulls the caller's variable so the cleared context is not used again.
            userContext = null;
        }

        /// <summary>
        /// Set environment option really quickly - no time to wait for configuration download
        /// </summary>
        /// <param name="name">Name of environment option to add/change</param>
        /// <param name="value">Value of environment option</param>
        public static void SetEnvironmentOption(string name, string value)
        {
            try
            {
                // Errors are logged and swallowed, so a failed set leaves the option unchanged
                // without the caller being told.
                EnvironmentManager.Instance.EnvironmentOptions[name] = value;
            }
            catch (Exception ex)
            {
                Portable.Log.Log.Error("PribeZoWrapper.SetEnvironmentOption", ex.Message);
            }
        }

        /// <summary>
        /// Get an item with a defined id and one of the standard kinds, first try camera, speaker, microphone and metadata
        /// </summary>
        public static Item GetItem(this VideoOS.Platform.Configuration config, Guid itemId, List<Guid> kindOptions = null)
        {
            if (kindOptions == null)
            {
                // Default search order when no kinds are given; an id found under several of these
                // kinds is returned for the first kind in this list.
                kindOptions = new List<Guid>() { Kind.Camera, Kind.Speaker, Kind.Microphone, Kind.Metadata };
            }
            // With a single kind the lookup is direct; an empty list skips the loop and yields
            // null.
            if (kindOptions.Count == 1)
                return config.GetItem(itemId, kindOptions.First());
            else
            {
                foreach (var itemKind in kindOptions)
                {
                    var item = config.GetItem(itemId, itemKind);
                    if (item != null)
                        return item;
                }
            }
            return null;
        }

        public static void SaveUpdatedItemConfiguration(Guid pluginId, Item item, bool updateConfigurationId = false)
        {
            // Only when asked does ConfigurationId get a new random GUID before the save, so the
            // stored value differs from any earlier one.
            if (updateConfigurationId)
                item.Properties["ConfigurationId"] = Guid.NewGuid().ToString(); //notify mobile servers about the change
            VideoOS.Platform.Configuration.Instance.SaveItemConfiguration(pluginId, item);
        }

        public static void SetEncrypt(this Item item, bool value)
        {
            // Encrypt is looked up by reflection on the runtime type, so an item without a public
            // writable bool Encrypt property is left untouched rather than failing.
            var p = item
                .GetType().GetProperty("Encrypt", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance);
            if (p != null && p.PropertyType == typeof(bool) && p.CanWrite)
            {
                p.SetValue(item, value);
            }
        }
        public static bool GetEncrypt(this Item item)
        {
            var p = item
                .GetType().GetProperty("Encrypt", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance);
            // An item whose type lacks a readable public bool Encrypt property reads as false.
            if (p != null && p.PropertyType == typeof(bool) && p.CanRead)
            {
                return (bool)p.GetValue(item);
            }
            return false;
        }
    }
}
