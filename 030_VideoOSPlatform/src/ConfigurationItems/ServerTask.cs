using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using VideoOS.ConfigurationApi.ClientService;
using VideoOS.Platform.Proxy.ConfigApi;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// ServerTask contains the information about a job that was triggered
    /// because of the call on a method in the Configuration API.
    /// 
    /// ServerTask has a State that gets updated when UpdateState is called.
    /// ServerTask has a ConfigurationItem that contains progress and error
    /// information, which gets updated when UpdateState is called.
    /// </summary>
    public class ServerTask
    {
        /// <summary>
        /// Every getter reads through this wrapper; UpdateState and GetTask replace its item in
        /// place.
        /// </summary>
        private ConfigurationApiItemWrapper _wrapper;

        /// <summary>
        /// This enum keeps track of the various status types used for 
        /// Configuration API job execution
        /// </summary>
        /// <example>
        /// <code>
        /// if (CheckForErrors(task.Result) == true)
        /// {
        ///     // ServerTask State indicating a completed process.
        ///     if (task.Result.State == StateEnum.Completed)
        ///         return 1;
        /// }
        /// </code>
        /// </example>
        public enum StateEnum
        {
            /// <summary>Idle status (ServerTask State value).</summary>
            Idle,

            /// <summary>Job In progress status (ServerTask State value).</summary>
            InProgress,

            /// <summary>Completed job status (ServerTask State value).</summary>
            Completed,

            /// <summary>Failed job status (ServerTask State value).</summary>
            Failed,

            /// <summary>Success status for non-progress-based jobs (ServerTask State value).</summary>
            Success
        }

        ///<summary>
        /// The underlaying ConfigurationApiItemWrapper.
        ///</summary>
        internal ConfigurationApiItemWrapper Wrapper
        {
            // Internal so typed subclasses can build their result objects from the same item.
            get { return _wrapper; }
        }

        /// <summary>
        /// Common constructor.
        /// </summary>
        /// <param name="wrapper">ConfigurationApiItemWrapper that contains what is needed to handle the item.</param>
        internal ServerTask(ConfigurationApiItemWrapper wrapper)
        {
            // Only InvokeResult and InvokeInfo items are expected. Any other type is logged but
            // still accepted, so construction never fails on type alone.
            if (wrapper.ConfigurationItem.ItemType != "InvokeResult" && wrapper.ConfigurationItem.ItemType != "InvokeInfo")
            {
                EnvironmentManager.Instance.Log(true, "ServerTask", "Unexpected ItemType passed to ServerTask:" + wrapper.ConfigurationItem.ItemType);
            }
            _wrapper = wrapper;
        }

        /// <summary>
        /// Returns the progress for the task as a range from 0-100.
        /// For jobs without progress (for example: import, export), a value of
        /// 100 indicates completion.
        /// </summary>
        /// <example>
        /// <code>
        /// int progress = task.Result.Progress;
        /// p_progressBar.Progress = progress;
        /// </code>
        /// </example>
        public int Progress
        {
            get
            {
                // A numeric Progress value from the server always wins over the fallbacks below.
                string s = _wrapper.GetProperty("Progress");
                // This initial value is overwritten by TryParse and never returned as is.
                int i = 100;
                if (int.TryParse(s, out i))
                {
                    return i;
                }
                // With no readable progress, an Idle task reports 0 and every other state 100, for
                // example a missing value with State "Failed" gives 100.
                if (State == StateEnum.Idle)
                {
                    return 0;
                }
                return 100;
            }
        }

        /// <summary>
        /// Gets the state of the task.
        /// </summary>
        /// <example>
        /// <code>
        /// // ServerTask State indicating a failed process.
        /// if (task.Result.State == StateEnum.Failed)
        ///     MessageBox.Show(task.Result.ErrorText, task.Result.ErrorCode); 
        /// </code>
        /// </example>
        public StateEnum State
        {
            get
            {
                // A missing or unparsable State is read as Success, so items without a State
                // report Success.
                StateEnum l_State = StateEnum.Success;
                // Parsing is case-sensitive and also accepts numeric strings such as "2".
                if (Enum.TryParse(_wrapper.GetProperty("State"), out l_State))
                    return l_State;
                else
                    return StateEnum.Success;
            }
        }

        /// <summary>
        /// An error code from execution if an error has occurred. Empty in all other cases.
        /// </summary>
        /// <example>
        /// <code>
        /// // Displays a message box with the error text and error code if failed status.
        /// if (task.Result.State == StateEnum.Failed)
        ///     MessageBox.Show(task.Result.ErrorText, task.Result.ErrorCode);
        /// </code>
        /// </example>
        public string ErrorCode
        {
            get { return _wrapper.GetProperty("ErrorCode"); }
        }

        /// <summary>
        /// An error text from execution if an error has occurred. Empty in all other cases.
        /// </summary>
        /// <example>
        /// <code>
        /// // Displays a message box with the error text and error code if failed status.
        /// if (task.Result.State == StateEnum.Failed)
        ///     MessageBox.Show(task.Result.ErrorText, task.Result.ErrorCode);
        /// </code>
        /// </example>
        public string ErrorText
        {
            get { return _wrapper.GetProperty("ErrorText"); }
        }

        /// <summary>
        /// The path to the item touched by the method invoke. Only set if the method
        /// resulted in an internal item being updated.
        /// </summary>
        public string Path
        {
            get { return _wrapper.GetProperty("Path"); }
        }

        /// <summary>
        /// The item type for what this task represents. 
        /// </summary>
        /// <remarks>
        /// This parameter can be used to identify the side effect item created.
        /// Values: InvokeInfo and InvokeResult
        /// </remarks>
        public string ItemType
        {
            get
            {
                // Comes from the item itself rather than a property, so it is never empty from a
                // missing key.
                return _wrapper.ConfigurationItem.ItemType;
            }
        }

        /// <summary>
        /// Updates the ServerTask with information from the server.
        /// </summary>
        public void GetTask(string path)
        {
            // Guards before the server call; the constructor never sets a null wrapper.
            if (_wrapper == null)
                throw new ArgumentException("Underlaying wrapper is null");

            // Replaces the held item with the one at the given path, so all getters report the
            // fetched item afterwards.
            _wrapper.ConfigurationItem = _wrapper.GetItem(path);
        }

        /// <summary>
        /// Updates ConfigurationItem with information from the server if the server has not completed the job.
        /// </summary>
        /// <example>
        /// Method example:
        /// <code>
        ///     task.Result.UpdateState();
        /// </code>
        /// </example>
        /// <example>
        /// Check on progress left to do.
        /// We recommend to sleep 200-500 ms before checking the update task state.
        /// <code>
        ///     while (task.Result.Progress &lt; 100)
        ///     {
        ///        Thread.Sleep(200);
        ///        p_textLabel += ".";
        ///        task.Result.UpdateState();
        ///     }
        ///  </code>
        /// </example>
        public void UpdateState()
        {
            if (_wrapper == null)
            {
                return;
            }

            // The checks below depend on ItemType and Progress of the current item, so their order
            // matters.
            if (ItemType == "InvokeInfo")
            {
                // InvokeInfo does not have any DRARIVEL internal state resulted from the execution
                return;
            }

            if (ItemType == "InvokeResult")
            {
                // Stops polling once progress reads 100; missing progress on a non-Idle task also
                // reads 100.
                if (Progress == 100)
                    return;

                // A running InvokeResult can only be refreshed through its Path; without one there
                // is nothing to fetch.
                if (string.IsNullOrEmpty(Path))
                    throw new DRARIVELException("The UpdateState is expecting a Path property in the InvokeResult, but was not found.");

                // After this, ItemType may differ, so the next call can take a different branch.
                _wrapper.ConfigurationItem = _wrapper.GetItem(Path);
                
                return;
            }

            // Reached only for other item types; they are refetched from their own path while
            // unfinished or still Idle or InProgress.
            if (Progress != 100 || State == StateEnum.Idle ||
                                   State == StateEnum.InProgress)
            {
                _wrapper.ConfigurationItem = _wrapper.GetItem(_wrapper.Path);
            }
        }

        #region Interface getters/calls

        /// <summary>
        /// Returns the value for the specified property key.
        /// </summary>
        /// <param name="key">Property name.</param>
        /// <returns></returns>
        public string GetProperty(string key)
        {
            return Wrapper.GetProperty(key);
        }

        /// <summary>
        /// Sets the value for the specified property key
        /// </summary>
        /// <param name="key">Property name.</param>
        /// <param name="content">New value for property key.</param>
        public void SetProperty(string key, string content)
        {
            Wrapper.SetPropertyValue(key, content);
        }

        /// <summary>
        /// A list of keys with existing data when the configuration item was retrieved from the configuration.
        /// </summary>
        /// <example>
        /// Check if device is recording:
        /// <code>
        ///     ICollection&lt;string&gt; keys = device.GetPropertyKeys();
        ///     bool isRecording = (keys.Contains("Recording") &amp;&amp; ((device.GetProperty("Recording") == "true") || (device.GetProperty("Recording") == "yes")));
        /// </code>
        /// </example>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        public ICollection<string> GetPropertyKeys()
        {
            return Wrapper.GetPropertyKeys();
        }

        /// <summary>
        /// Returns a value type.
        /// </summary>
        /// <param name="propertyKey">The identifier for the property key.</param>
        /// <example>
        /// Get value with identified key (DetectionMethod):
        /// <code>
        ///     List&lt;ValueTypeInfo&gt; values = sensor.GetValueTypeInfoList("DetectionMethod");
        /// </code>
        /// </example>
        /// <returns>
        /// Returns all possible values for a supplied property key
        /// </returns>
        [SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists")]
        public List<ValueTypeInfo> GetValueTypeInfoList(string propertyKey)
        {
            return Wrapper.GetValueTypeInfoList(propertyKey);
        }

        /// <summary>
        /// Get all supported methods on an item in the Configuration API.
        /// </summary>
        public Collection<string> Methods
        {
            get
            {
                // Returns an empty collection rather than null when the item has no methods.
                if (_wrapper.MethodIds == null)
                    return new Collection<string>();

                // A copy is returned, so changing it does not change the wrapper's method list.
                return new Collection<string>(_wrapper.MethodIds);
            }
        }

        /// <summary>
        /// Invokes the default method on the internal ConfigurationItem.
        /// </summary>
        public ServerTask ExecuteDefault()
        {
            // The first method id is treated as the default; an empty or null list throws.
            if (_wrapper.MethodIds == null || _wrapper.MethodIds.Length == 0)
                throw new DRARIVELException("No default method available");

            // Each invoke gives a new ServerTask; this one is left unchanged.
            return new ServerTask(_wrapper.ExecuteMethod(_wrapper.MethodIds[0], null));
        }

        /// <summary>
        /// Invoke a method on the internal ConfigurationItem.
        /// </summary>
        public ServerTask ExecuteMethod(string methodId)
        {
            // The method id is passed as given; the result is always a plain ServerTask.
            return new ServerTask(_wrapper.ExecuteMethod(methodId, null));
        }

        /// <summary>
        /// Validates an item in the Configuration API.
        /// </summary>    
        public ValidateResult ValidateItem()
        {
            return _wrapper.ValidateItem();
        }
        #endregion
    }

    /// <summary>
    /// ServerTask for the multiple item
    /// </summary>
    public class ClassCollectionServerTask : ServerTask
    {
        /// <summary>
        /// Filled on first read of ClassCollection and reused afterwards.
        /// </summary>
        private Collection<IConfigurationItem> _classes;

        /// <summary>
        /// Collection of ServerTask that support ChildItem as Class
        /// </summary>
        public Collection<string> SupportedChildItemType = new Collection<string>() { "Camera", "Metadata", "Microphone", "Speaker", "Storage", "Task", "Stream", "PtzPreset", "ViewItem" };

        internal ClassCollectionServerTask(ConfigurationApiItemWrapper wrapper)
            : base(wrapper)
        {
        }

        /// <summary>
        /// Collection of childItem that as Class
        /// </summary>
        public Collection<IConfigurationItem> ClassCollection
        {
            get
            {
                // Built once; later UpdateState calls do not rebuild this cached list.
                if (_classes == null)
                {
                    _classes = new Collection<IConfigurationItem>();
                    foreach (ConfigurationItem item in Wrapper.Children())
                    {
                        switch (item.ItemType)
                        {
                            case "Stream":
                                // Streams are skipped here and returned by
                                // ChildItemClassCollection instead.
                                continue;
                            case "Camera":
                                _classes.Add(new Camera(Wrapper.ServerId, item));
                                break;
                            case "Metadata":
                                _classes.Add(new Metadata(Wrapper.ServerId, item));
                                break;
                            case "Microphone":
                                _classes.Add(new Microphone(Wrapper.ServerId, item));
                                break;
                            case "Speaker":
                                _classes.Add(new Speaker(Wrapper.ServerId, item));
                                break;
                            case "Storage":
                                _classes.Add(new Storage(Wrapper.ServerId, item));
                                break;
                            case "Task":
                                // A Task child is a TaskDetail only if it has both a Progress and
                                // a State property; otherwise it becomes a ChildTaskDetail.
                                if (item.Properties.Any(p => p.Key == "Progress"))
                                {
                                    if (item.Properties.Any(p => p.Key == "State"))
                                    {
                                        _classes.Add(new TaskDetail(Wrapper.ServerId, item));
                                        break;
                                    }
                                }
                                _classes.Add(new ChildTaskDetail(Wrapper.ServerId, item));
                                break;
                            case "PtzPreset":
                                _classes.Add(new PtzPreset(Wrapper.ServerId, item));
                                break;
                            case "ViewItem":
                                _classes.Add(new ViewItem(Wrapper.ServerId, item));
                                break;
                            default:
                                // Unknown child types are logged and left out, so the result can
                                // hold fewer items than the children.
                                EnvironmentManager.Instance.Log(true, "ServerTask", "Missing handling of child with ItemType=" + item.ItemType);
                                break;
                        }
                    }
                }
                return _classes;
            }
        }

        /// <summary>
        /// childItem Collection that as ChildItemClass
        /// </summary>
        /// <example>
        /// <code>
        /// foreach (ConfigurationItem obj in config.Children())
        /// {
        ///     log.Log(obj.DisplayName);
        /// }
        /// </code>
        /// </example>
        public Collection<IConfigurationChildItem> ChildItemClassCollection
        {
            get
            {
                // Unlike ClassCollection, this is rebuilt from the children on every read.
                Collection<IConfigurationChildItem> childItemCollection = new Collection<IConfigurationChildItem>();

                foreach (ConfigurationItem item in Wrapper.Children())
                {
                    // Only Stream children are returned; they also get the parent wrapper.
                    if (item.ItemType == "Stream")
                        childItemCollection.Add(new StreamUsageChildItem(Wrapper.ServerId, item, Wrapper));
                }

                return childItemCollection;
            }
        }
    }

    /// <summary>
    /// Base class for the handling of different items available as results
    /// from calling methods in the configuration API.
    /// </summary>
    public abstract class ServerTaskResult
    {
        /// <summary>
        /// ServerTask that was executed
        /// </summary>
        public ServerTask ServerTask { get; }

        /// <summary>
        /// The task completed with succes.
        /// </summary>
        internal bool Success { get; set; }

        /// <summary>
        /// Common constructor
        /// </summary>
        internal ServerTaskResult(ServerTask serverTask)
        {
            ServerTask = serverTask;
            // Only Success and Completed count as success. Because a missing State reads as Success,
            // such a task counts as successful here.
            Success = serverTask.State == ServerTask.StateEnum.Success ||
                      serverTask.State == ServerTask.StateEnum.Completed;
        }
    }
}
