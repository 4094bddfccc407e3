using System;
using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;
using System.Linq;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// Item type Task from Management Server
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class TaskDetail : IConfigurationItem
    {
        /// <summary>
        /// Filled in lazily on the first read of ChildTasks and then kept, so child tasks added
        /// later are not seen by this instance.
        /// </summary>
        private IEnumerable<ChildTaskDetail> _childTasks ;

        /// <summary>
        /// Create a Task configuration item
        /// </summary>
        /// <param name="serverId">The server id to where this instance should point.</param>
        /// <param name="task">Configuration item retrieved from another item</param>
        public TaskDetail(ServerId serverId, VideoOS.ConfigurationApi.ClientService.ConfigurationItem task) : base(serverId, task)
        {
        }

        /// <summary>
        /// Create a Task configuration item
        /// </summary>
        /// <param name="serverId">The server id to where this instance should point.</param>
        /// <param name="path">Configuration item path</param>
        public TaskDetail(ServerId serverId, string path) : base(serverId, path)
        {
        }

        /// <summary>
        /// Progress
        /// </summary>
        public int Progress
        {
            get
            {
                // GetProperty is used here, not GetPropertyValue as in the other items.
                string stringValue = Wrapper.GetProperty("Progress");
                Int32 iValue = 100;
                // A failed TryParse sets iValue to 0, so the explicit return of 100 below is what
                // makes a missing or unparsable progress count as complete.
                if (Int32.TryParse(stringValue, out iValue))
                    return iValue;
                return 100;
            }
        }

        /// <summary>
        /// State of the task
        /// </summary>
        public StateEnum State
        {
            get
            {
                // Likewise, an unparsable or missing state is reported as Success.
                StateEnum stateValue = StateEnum.Success;
                if (Enum.TryParse(Wrapper.GetProperty("State"), out stateValue))
                    return stateValue;
                return StateEnum.Success;
            }
        }

        /// <summary>
        /// ErrorCode of the task
        /// </summary>
        public string ErrorCode
        {
            get
            {
                return Wrapper.GetProperty("ErrorCode");
            }
        }

        /// <summary>
        /// ErrorText of the task
        /// </summary>
        public string ErrorText
        {
            get
            {
                return Wrapper.GetProperty("ErrorText");
            }
        }

        /// <summary>
        /// The properties
        /// </summary>
        public ConfigurationApiProperties Properties
        {
            get
            {
                // A new properties object is built on every read, unlike StreamChildItem, which
                // keeps one.
                return new ConfigurationApiProperties(Wrapper);
            }
        }

        /// <summary>
        /// Update state of the task by querying server for the latest information
        /// <remarks>It would only make sense to call this, if some method (like Login) was just called on this task to update the properties
        /// which are cached at the first access - where this class was returned.</remarks>
        /// </summary>
        public void UpdateState()
        {
            // Refreshes only while progress is not 100; once a task reads as finished, its cached
            // state is kept as it is.
            if (Progress != 100)
            { // if launched task is not completed
                // Swaps in a newly fetched item at the same path, so later property reads return
                // the server's current values.
                Wrapper.ConfigurationItem = Wrapper.GetItem(Wrapper.Path);
            }
        }

        /// <summary>
        /// Child tasks included in this grouping
        /// </summary>
        public IEnumerable<ChildTaskDetail> ChildTasks
        {
            get
            {
                if (_childTasks == null)
                {
                    // The Select runs lazily, so ChildTaskDetail objects are built anew each time
                    // the sequence is enumerated, even though the Children call was made only
                    // once.
                    _childTasks = Wrapper.Children().Select<VideoOS.ConfigurationApi.ClientService.ConfigurationItem, ChildTaskDetail>((c) =>
                    {
                        return new ChildTaskDetail(Wrapper.ServerId, c);
                    });
                }
                return _childTasks;
            }
        }
    }
}
