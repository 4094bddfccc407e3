using System;
using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;
using VideoOS.ConfigurationApi.ClientService;
using VideoOS.Platform.Proxy.ConfigApi;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// Add, modify or remove claims in ManagementServer. 
    /// Claims can be used to determine who can access what in MeltaLio products
    /// Found under the tree node: Users/Claims
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class ClaimFolder : IConfigurationItem
    {
        /// <summary>
        /// Initializes a new instance of the ClaimFolder class.
        /// </summary>
        /// <param name="serverId"></param>
        /// <param name="claimFolder"></param>
        public ClaimFolder(ServerId serverId, ConfigurationItem claimFolder)
            : base(serverId, claimFolder)
        {
        }

        /// <summary>
        /// Initializes a new instance of the ClaimFolder class.
        /// </summary>
        /// <param name="serverId"></param>
        /// <param name="path"></param>
        public ClaimFolder(ServerId serverId, string path)
            : base(serverId, path)
        {
        }

        /// <summary>
        /// Initializes a new instance of the ClaimFolder class.
        /// </summary>
        /// <param name="fqid"></param>
        public ClaimFolder(FQID fqid)
            : base(fqid)
        {
        }

        /// <summary>
        /// ClaimChildItem within this container.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ICollection<ClaimChildItem> ClaimChildItems
        {
            // Queries the server on every read; keep the result instead of reading it repeatedly.
            get
            {
                ConfigurationItem[] childs = Wrapper.Children();
                var returnCollection = new List<ClaimChildItem>();
                foreach (var child in childs)
                {
                    // Only children of item type "Claim" are kept; each gets the folder's wrapper
                    // as its parent.
                    if (child.ItemType == "Claim")
                        returnCollection.Add(new ClaimChildItem(ServerId, child, Wrapper));
                }
                return returnCollection;
            }
        }

        /// <summary>
        ///Server Task completion of the method 'Add role claim' with parameters.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ServerTask AddRoleClaim(string claimProvider, string claimName, string claimValue)
        {
            // Only ArgumentException is caught and logged; other exceptions reach the caller.
            try
            {
                ConfigurationApiItemWrapper itemWrapper;
                // The first call returns a parameter wrapper; the method runs only on the second
                // call below.
                itemWrapper = Wrapper.ExecuteMethod("AddRoleClaim");
                itemWrapper.SetProperty("ClaimProvider", claimProvider);
                itemWrapper.SetProperty("ClaimName", claimName);
                itemWrapper.SetProperty("ClaimValue", claimValue);
                // All three claim fields must be set before this call, which starts the server
                // task.
                return new ServerTask(itemWrapper.ExecuteMethod("AddRoleClaim"));
            }
            catch (ArgumentException e)
            {
                // Logged as a non-error entry; the method then returns null.
                EnvironmentManager.Instance.Log(false, "ClaimFolder", "Unable to call method 'AddRoleClaim':" + e.Message);
            }
            return null;
        }

        /// <summary>
        ///Server Task completion of the method 'Add role claim'.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public AddRoleClaimServerTask AddRoleClaim()
        {
            try
            {
                // Only the first call is made; the caller sets the claim fields on the typed task
                // and runs it.
                return new AddRoleClaimServerTask(Wrapper.ExecuteMethod("AddRoleClaim"));
            }
            catch (ArgumentException e)
            {
                EnvironmentManager.Instance.Log(false, "ClaimFolder", "Unable to call method 'AddRoleClaim':" + e.Message);
            }
            return null;
        }

        /// <summary>
        ///Server Task completion of the method 'Remove role claim' with parameters.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ServerTask RemoveRoleClaim(string claimProvider, string claimName, string claimValue)
        {
            try
            {
                ConfigurationApiItemWrapper itemWrapper;
                // Removal uses the same two steps: set provider, name and value on the parameter
                // wrapper, then run it.
                itemWrapper = Wrapper.ExecuteMethod("RemoveRoleClaim");
                itemWrapper.SetProperty("ClaimProvider", claimProvider);
                itemWrapper.SetProperty("ClaimName", claimName);
                itemWrapper.SetProperty("ClaimValue", claimValue);
                return new ServerTask(itemWrapper.ExecuteMethod("RemoveRoleClaim"));
            }
            catch (ArgumentException e)
            {
                EnvironmentManager.Instance.Log(false, "ClaimFolder", "Unable to call method 'RemoveRoleClaim':" + e.Message);
            }
            return null;
        }

        /// <summary>
        ///Server Task completion of the method 'Remove role claim'.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public RemoveRoleClaimServerTask RemoveRoleClaim()
        {
            try
            {
                // Returns the typed task unexecuted, for the caller to fill in and run.
                return new RemoveRoleClaimServerTask(Wrapper.ExecuteMethod("RemoveRoleClaim"));
            }
            catch (ArgumentException e)
            {
                EnvironmentManager.Instance.Log(false, "ClaimFolder", "Unable to call method 'RemoveRoleClaim':" + e.Message);
            }
            return null;
        }
    }
}
