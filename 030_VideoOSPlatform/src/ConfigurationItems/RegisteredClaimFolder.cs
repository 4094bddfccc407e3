/*
 * Exposes a registered-claim folder from the configuration tree: it lists the claims under it and
 * starts add and remove operations on them. Listing reads the folder's children through Wrapper
 * and keeps those whose ItemType is "RegisteredClaim". Each add or remove method first calls
 * Wrapper.ExecuteMethod with the method name to get a wrapper. It then either sets arguments on
 * that wrapper, calls ExecuteMethod on it again and wraps the result in a ServerTask, or hands the
 * wrapper to a dedicated task class for the caller to fill. All four methods catch only
 * ArgumentException, log it and return null.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

using VideoOS.ConfigurationApi.ClientService;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// Contains the registered claim folder with child items.
    /// </summary>    
    [ExcludeFromCodeCoverage]
    public class RegisteredClaimFolder : IConfigurationItem
    {
        /// <summary>
        /// Takes a ConfigurationItem already in hand, such as one returned by Wrapper.Children,
        /// instead of a path or an FQID.
        /// </summary>
        public RegisteredClaimFolder(ServerId serverId, ConfigurationItem registeredClaimFolder)
            : base(serverId, registeredClaimFolder)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RegisteredClaimFolder"/> class.
        /// </summary>
        /// <param name="serverId">The server id.</param>
        /// <param name="path">The path.</param>
        public RegisteredClaimFolder(ServerId serverId, string path)
            : base(serverId, path)
        {
        }

        public RegisteredClaimFolder(FQID fqid)
            : base(fqid)
        {
        }



        /// <summary>
        /// Gets the registered claims.
        /// </summary>
        /// <value>The registered claims.</value>
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ICollection<RegisteredClaim> RegisteredClaims
        {
            get
            {
                // Children are fetched on every read of this property and new RegisteredClaim
                // objects are built each time, so keep the result if you need it more than once.
                ConfigurationItem[] children = Wrapper.Children();
                List<RegisteredClaim> registeredClaims = new List<RegisteredClaim>();
                foreach (ConfigurationItem configurationItem in children)
                {
                    // Exact, case-sensitive match. Children of any other type are skipped, so a
                    // folder without claims yields an empty list, not null.
                    if (configurationItem.ItemType == "RegisteredClaim")
                    {
                        // Each claim gets this folder's ServerId, so its property reads go to the
                        // same server.
                        registeredClaims.Add(new RegisteredClaim(ServerId, configurationItem));
                    }
                }
                return registeredClaims;
            }
        }

        /// <summary>
        /// Adds a registered claim
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="displayName">Name of the display.</param>
        /// <param name="caseSensitive">if set to <c>true</c> [case sensitive].</param>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ServerTask AddRegisteredClaim(string name, string displayName, bool caseSensitive)
        {
            try
            {
                // The first step returns a wrapper that carries the method's arguments; they must
                // be set on it before the second ExecuteMethod call to be part of the operation.
                VideoOS.Platform.Proxy.ConfigApi.ConfigurationApiItemWrapper create = Wrapper.ExecuteMethod("AddRegisteredClaim");
                create.SetProperty("Name", name);
                create.SetProperty("DisplayName", displayName);
                // bool.ToString gives "True" or "False", which RegisteredClaim.CaseSensitive
                // parses back with Boolean.TryParse.
                create.SetProperty("CaseSensitive", caseSensitive.ToString());

                // The second call, on the filled wrapper with the same method name, runs the
                // operation; its result is what the returned ServerTask wraps.
                VideoOS.Platform.Proxy.ConfigApi.ConfigurationApiItemWrapper added = create.ExecuteMethod("AddRegisteredClaim");
                return new ServerTask(added);
            }
            catch (ArgumentException e)
            {
                // Only ArgumentException is handled; any other exception from either ExecuteMethod
                // call reaches the caller.
                EnvironmentManager.Instance.Log(false,
                                                "RegisteredClaimFolder",
                                                "Unable to call method 'AddRegisteredClaim':" + e.Message);
            }
            // Reached only after a logged ArgumentException, so callers must check for null before
            // using the task.
            return null;
        }

        /// <summary>
        /// A new instance of AddRegisteredClaimServerTask class , which is the complete version of Add Registered Claim
        /// </summary>
        /// <returns>New instance of <see cref="AddRegisteredClaimServerTask"/> class</returns>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public AddRegisteredClaimServerTask AddRegisteredClaim()
        {
            try
            {
                // Only the first step runs here; the AddRegisteredClaimServerTask receives the
                // unfilled wrapper, and setting arguments and executing are left to that class.
                VideoOS.Platform.Proxy.ConfigApi.ConfigurationApiItemWrapper added = Wrapper.ExecuteMethod("AddRegisteredClaim");
                return new AddRegisteredClaimServerTask(added);
            }
            catch (ArgumentException e)
            {
                EnvironmentManager.Instance.Log(false,
                                                "RegisteredClaimFolder",
                                                "Unable to call method 'AddRegisteredClaim':" + e.Message);
            }
            return null;
        }

        /// <summary>
        /// Removes a registered claim
        /// </summary>
        /// <param name="itemSelection">The item selection.</param>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ServerTask RemoveRegisteredClaim(string itemSelection)
        {
            try
            {
                VideoOS.Platform.Proxy.ConfigApi.ConfigurationApiItemWrapper create = Wrapper.ExecuteMethod("RemoveRegisteredClaim");
                // The selection string is passed through unchanged, with no check in this method.
                create.SetProperty("ItemSelection", itemSelection);

                // Same two-step order as AddRegisteredClaim: arguments first, then ExecuteMethod
                // on the filled wrapper.
                VideoOS.Platform.Proxy.ConfigApi.ConfigurationApiItemWrapper removed = create.ExecuteMethod("RemoveRegisteredClaim");
                return new ServerTask(removed);
            }
            catch (ArgumentException e)
            {
                EnvironmentManager.Instance.Log(false,
                                                "RegisteredClaimFolder",
                                                "Unable to call method 'RemoveRegisteredClaim':" + e.Message);
            }
            return null;
        }

        /// <summary>
        /// Returns a new instance of RemoveRegisteredClaimServerTask class, which is the complete version of Remove Registered Claim
        /// </summary>
        /// <returns>Returns a new instance of <see cref="RemoveRegisteredClaimServerTask"/> class</returns>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public RemoveRegisteredClaimServerTask RemoveRegisteredClaim()
        {
            try
            {
                // One-step variant, like the parameterless AddRegisteredClaim; the wrapper goes to
                // RemoveRegisteredClaimServerTask unfilled.
                VideoOS.Platform.Proxy.ConfigApi.ConfigurationApiItemWrapper changedClaim = Wrapper.ExecuteMethod("RemoveRegisteredClaim");
                return new RemoveRegisteredClaimServerTask(changedClaim);
            }
            catch (ArgumentException e)
            {
                EnvironmentManager.Instance.Log(false,
                                                "RegisteredClaimFolder",
                                                "Unable to call method 'RemoveRegisteredClaim':" + e.Message);
            }
            // As in the other methods, null means an ArgumentException was caught and logged with
            // the first Log argument set to false.
            return null;
        }
    }
}
