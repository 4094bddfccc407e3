using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using VideoOS.ConfigurationApi.ClientService;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// Represents an MailNotificationProfileFolder configuration item in the system.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class MailNotificationProfileFolder : IConfigurationItem
    {

        /// <summary>
        /// Creates proxy object MailNotificationProfileFolder.
        /// </summary>
        /// <param name="serverId">The server the item belong to.</param>
        /// <param name="mailNotificationProfileFolder">The contents of the item.</param>
        public MailNotificationProfileFolder(ServerId serverId, ConfigurationItem mailNotificationProfileFolder): base(serverId, mailNotificationProfileFolder)
        {}

        /// <summary>
        /// Constructor that locates a configuration item on a <see cref="ServerId"/> with its configuration item path.
        /// </summary>
        /// <param name="serverId">The server the item belong to.</param>
        /// <param name="path">The path of the item to be found.</param>
        public MailNotificationProfileFolder(ServerId serverId, string path) : base(serverId, path)
        { }

        /// <summary>
        /// Constructor that locates a configuration item on a <see cref="FQID"/> containing server and the path of this item.
        /// </summary>
        /// <param name="fqid">A full item path. Containing Server, FolderType and the path to the item.</param>
        public MailNotificationProfileFolder(FQID fqid) : base(fqid)
        { }

        /// <summary>
        /// If you create a new MailNotificationProfileFolder object, you need to tell which server it should be added to and the path of the MailNotificationProfileFolder to be found or created.
        /// </summary>
        public MailNotificationProfileFolder()
            : base(EnvironmentManager.Instance.MasterSite.ServerId, "/MailNotificationProfileFolder")
        {}





        #region Methods
        /// <summary>
        /// Gets child items
        /// </summary>
        /// <value>The MailNotificationProfiles</value>
        public ICollection<MailNotificationProfile> MailNotificationProfiles
        {
            get
            {
                // Only MailNotificationProfile children are kept; others in the folder are
                // ignored.
                ConfigurationItem[] children = Wrapper.Children();
                List<MailNotificationProfile> childObjects = new List<MailNotificationProfile>();
                foreach (ConfigurationItem childItem in children)
                {
                    if (childItem.ItemType == "MailNotificationProfile")
                    {
                        childObjects.Add(new MailNotificationProfile(this.ServerId, childItem));
                    }
                }
                // A new list on every read, detached from the server.
                return childObjects;
            }
        }

        /// <summary>
        /// This method adds a new MailNotificationProfile to the system.
        /// </summary>
        /// <param name="name">The name of the new MailNotificationProfile to be added.</param>
        /// <param name="description">The description of the new MailNotificationProfile to be added.</param>
        /// <param name="subject">The subject property of the new MailNotificationProfile.</param>
        /// <param name="messageText">The messageText property of the new MailNotificationProfile.</param>
        /// <param name="recipients">The recipients property of the new MailNotificationProfile.</param>
        /// <param name="timeBetweenMails">The timeBetweenMails property of the new MailNotificationProfile.</param>
        /// <param name="includeImages">The includeImages property of the new MailNotificationProfile.</param>
        /// <param name="numberOfImages">The numberOfImages property of the new MailNotificationProfile.</param>
        /// <param name="embedImages">The embedImages property of the new MailNotificationProfile.</param>
        /// <param name="timeBetweenImages">The timeBetweenImages property of the new MailNotificationProfile.</param>
        /// <param name="includeAVI">The includeAVI property of the new MailNotificationProfile.</param>
        /// <param name="timeBeforeEvent">The timeBeforeEvent property of the new MailNotificationProfile.</param>
        /// <param name="timeAfterEvent">The timeAfterEvent property of the new MailNotificationProfile.</param>
        /// <param name="frameRate">The frameRate property of the new MailNotificationProfile.</param>
        /// <returns>Server task object</returns>
        public ServerTask AddMailNotificationProfile(string name, string description, string subject, string messageText, System.Collections.ObjectModel.Collection<string> recipients, int timeBetweenMails, bool includeImages, int numberOfImages, bool embedImages, int timeBetweenImages, bool includeAVI, int timeBeforeEvent, int timeAfterEvent, int frameRate)
        {
            try
            {
                // The first call gets the add task wrapper; all fields below are set on it before
                // the second call runs the add.
                Proxy.ConfigApi.ConfigurationApiItemWrapper wrapper = this.Wrapper.ExecuteMethod("AddMailNotificationProfile", null);
                wrapper.SetProperty("Name", name);
                wrapper.SetProperty("Description", description);
                wrapper.SetProperty("Subject", subject);
                wrapper.SetProperty("MessageText", messageText);
                wrapper.SetProperty("Recipients", recipients);
                // Integers are sent as invariant-culture text and booleans as "True" or "False",
                // matching how the profile properties read them back.
                wrapper.SetProperty("TimeBetweenMails", timeBetweenMails.ToString(System.Globalization.CultureInfo.InvariantCulture));
                wrapper.SetProperty("IncludeImages", includeImages.ToString());
                wrapper.SetProperty("NumberOfImages", numberOfImages.ToString(System.Globalization.CultureInfo.InvariantCulture));
                wrapper.SetProperty("EmbedImages", embedImages.ToString());
                wrapper.SetProperty("TimeBetweenImages", timeBetweenImages.ToString(System.Globalization.CultureInfo.InvariantCulture));
                wrapper.SetProperty("IncludeAVI", includeAVI.ToString());
                wrapper.SetProperty("TimeBeforeEvent", timeBeforeEvent.ToString(System.Globalization.CultureInfo.InvariantCulture));
                wrapper.SetProperty("TimeAfterEvent", timeAfterEvent.ToString(System.Globalization.CultureInfo.InvariantCulture));
                wrapper.SetProperty("FrameRate", frameRate.ToString(System.Globalization.CultureInfo.InvariantCulture));
                // Runs the add with the inputs set above and wraps the result in a ServerTask.
                Proxy.ConfigApi.ConfigurationApiItemWrapper result = wrapper.ExecuteMethod("AddMailNotificationProfile", null);
                return new ServerTask(result);
            }
            catch (System.ArgumentException e)
            {
                // Only argument errors are caught; the method logs and returns null, so a null
                // return means the add was not run.
                EnvironmentManager.Instance.Log(false, "MailNotificationProfileFolder", "Unable to call method 'AddMailNotificationProfile':" + e.Message);
            }
            return null;
        }

        /// <summary>
        /// This method adds a new MailNotificationProfile to the system.
        /// </summary>
        /// <returns>AddMailNotificationProfileServerTask object</returns>
        public AddMailNotificationProfileServerTask AddMailNotificationProfile()
        {
            try
            {
                // Returns the task without running it, so the caller sets fields and then calls
                // Execute.
                Proxy.ConfigApi.ConfigurationApiItemWrapper result = this.Wrapper.ExecuteMethod("AddMailNotificationProfile", null);
                return new AddMailNotificationProfileServerTask(result);
            }
            catch (System.ArgumentException e)
            {
                EnvironmentManager.Instance.Log(false, "MailNotificationProfileFolder", "Unable to call method 'AddMailNotificationProfile':" + e.Message);
            }
            return null;
        }
        /// <summary>
        /// This method removes a MailNotificationProfile from the system.
        /// </summary>
        /// <param name="itemSelection">The MailNotificationProfile to delete.  Must be the full path of the MailNotificationProfile to be deleted.</param>
        /// <returns>Server task object</returns>
        public ServerTask RemoveMailNotificationProfile(string itemSelection)
        {
            try
            {
                // Gets the remove task, sets which profile to remove by its full path, then runs
                // it.
                Proxy.ConfigApi.ConfigurationApiItemWrapper wrapper = this.Wrapper.ExecuteMethod("RemoveMailNotificationProfile", null);
                wrapper.SetProperty("ItemSelection", itemSelection);
                Proxy.ConfigApi.ConfigurationApiItemWrapper result = wrapper.ExecuteMethod("RemoveMailNotificationProfile", null);
                return new ServerTask(result);
            }
            catch (System.ArgumentException e)
            {
                // Logged and turned into a null return, as with the add methods.
                EnvironmentManager.Instance.Log(false, "MailNotificationProfileFolder", "Unable to call method 'RemoveMailNotificationProfile':" + e.Message);
            }
            return null;
        }

        /// <summary>
        /// This method removes a MailNotificationProfile from the system.
        /// </summary>
        /// <returns>RemoveMailNotificationProfileServerTask object</returns>
        public RemoveMailNotificationProfileServerTask RemoveMailNotificationProfile()
        {
            try
            {
                Proxy.ConfigApi.ConfigurationApiItemWrapper result = this.Wrapper.ExecuteMethod("RemoveMailNotificationProfile", null);
                return new RemoveMailNotificationProfileServerTask(result);
            }
            catch (System.ArgumentException e)
            {
                EnvironmentManager.Instance.Log(false, "MailNotificationProfileFolder", "Unable to call method 'RemoveMailNotificationProfile':" + e.Message);
            }
            return null;
        }
        #endregion
    }
}
