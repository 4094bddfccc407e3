using System;
using System.Diagnostics;
using System.Xml.XPath;
using System.Globalization;

namespace VideoOS.Common.Integration.Command
{
	/// <summary>
	/// Base class for all task commands.
	/// </summary>
	public abstract class TaskCommandBase : CommandBase, ITaskCommandBase
	{
        /// <summary>
        /// To be used as Max Retry Count value, can be used when retry count
        /// should be continuous, command will be retried until it execute successfully.
        /// </summary>
        protected const int InfiniteRetryCount = -1;

        // ********************** Task properties.

        private bool _permanent;

        /// <summary>
        /// Gets or sets a value that indicates whether the task is permanent.
        /// </summary>
        /// <value>A value that indicates whether the task is permanent.</value>
        /// <remarks>
        /// If this value is <c>true</c> when a failed task is deleted from the tool web's task list, 
        /// the command service automatically creates a new task for it. Default is <c>false</c>.
        /// </remarks>
        public bool Permanent
        {
            // The DebuggerStepThrough attributes make the debugger step over these trivial
            // accessors.
            [DebuggerStepThrough]
            get => _permanent;

            [DebuggerStepThrough]
            set => _permanent = value;
        }

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="TaskCommandBase" /> class.
        /// </summary>
        /// <param name="taskXml">The task in xml format.</param>
        protected TaskCommandBase(string taskXml)
        {
            // TaskXml is only stored at this point. TaskId stays 0 until Initialize parses the id
            // attribute.
            TaskXml = taskXml;

            // MaxRetryCount 0 means a single run: StopRetry is true once RetryCount reaches 0,
            // i.e. immediately.
            MaxRetryCount = 0;
            RetryCount = 0;
        }
        #endregion

        #region Task helpers
        /// <summary>
        /// Gets the task xml.
        /// </summary>
        /// <value>The task xml.</value>
        public string TaskXml { get; private set; }
        /// <summary>
        /// Gets the task id.
        /// </summary>
        /// <value>The task id.</value>
        public long TaskId { get; private set; }
        /// <summary>
        /// Gets or sets the retry count (0 based). The value back to the caller.
        /// </summary>
        /// <value>The retry count.</value>
        public int RetryCount { get; set; }
        /// <summary>
        /// Gets or sets the max retry count. Zero based count means the task will be executed once. If set to <see cref="InfiniteRetryCount"/>
        /// the command will be retried until it is executed successfully.
        /// </summary>
        /// <value>The retry count.</value>
        protected int MaxRetryCount { get; set; }
        /// <summary>
        /// Indicates whether the system should not execute the task again
        /// </summary>
        /// <value><c>true</c> if stop retry; otherwise, <c>false</c>.</value>
        public bool StopRetry => MaxRetryCount != InfiniteRetryCount && RetryCount >= MaxRetryCount;

        /// <summary>
        /// Initializes the instance by extracting the base properties from the task xml.
        /// </summary>
        /// <param name="taskNode">The task node.</param>
        protected virtual void Initialize(XPathNavigator taskNode)
        {
            // Initialize must run before TaskId is read, because the constructor never sets it.
            if (taskNode == null)
            {
                throw new ArgumentNullException("taskNode");
            }

            // get the task id.
            if (!Int64.TryParse(taskNode.GetAttribute("id", string.Empty), out long taskId))
            {
                // A missing id attribute gives an empty string, which TryParse rejects, so a
                // missing id and a non-numeric id both end up here.
                throw new InvalidTaskXmlException("The task xml contains no 'id' attribute containing an int node.");
            }
            TaskId = taskId;
        }

        /// <summary>
        /// Reads the guid node value.
        /// </summary>
        /// <param name="taskNode">The task node.</param>
        /// <param name="nodeName">Name of the node.</param>
        /// <returns>The guid.</returns>
        protected virtual Guid ReadTaskGuidNodeValue(
            XPathNavigator taskNode,
            string nodeName)
        {
            if (taskNode == null)
            {
                throw new ArgumentNullException("taskNode");
            }

            if (nodeName == null)
            {
                throw new ArgumentNullException("nodeName");
            }

            // nodeName is an XPath expression relative to taskNode, so a slash-separated path also
            // works. An invalid expression throws from SelectSingleNode rather than as
            // InvalidTaskXmlException.
            XPathNavigator node = taskNode.SelectSingleNode(nodeName);

            // Only the first match is used; any duplicate nodes are ignored.
            if (node == null)
            {
                throw new InvalidTaskXmlException("The task xml contains no '" + nodeName + "' node.");
            }
            // The value is checked before new Guid, so bad text gives InvalidTaskXmlException and
            // not FormatException.
            if (!node.Value.IsGuid())
            {
                throw new InvalidTaskXmlException("The task xml contains an '" + nodeName + "' that does not contain a guid.");
            }

            return new Guid(node.Value);
        }

        /// <summary>
        /// Reads the string node value.
        /// </summary>
        /// <param name="taskNode">The task node.</param>
        /// <param name="nodeName">Name of the node.</param>
        /// <returns>The string.</returns>
        protected virtual string ReadTaskStringNodeValue(
            XPathNavigator taskNode,
            string nodeName)
        {
            if (taskNode == null)
            {
                throw new ArgumentNullException("taskNode");
            }

            if (nodeName == null)
            {
                throw new ArgumentNullException("nodeName");
            }

            XPathNavigator node = taskNode.SelectSingleNode(nodeName);

            if (node == null)
            {
                throw new InvalidTaskXmlException("The task xml contains no '" + nodeName + "' node.");
            }

            // An element that exists but is empty returns an empty string, not an exception.
            return node.Value;
        }

        /// <summary>
        /// Reads the string node value of an optional node: false, and a null value, when the task
        /// xml has no such node.
        /// </summary>
        /// <param name="taskNode">The task node.</param>
        /// <param name="nodeName">Name of the node.</param>
        /// <param name="value">The string.</param>
        /// <returns>True when the node is there.</returns>
        protected virtual bool TryReadTaskStringNodeValue(
            XPathNavigator taskNode,
            string nodeName,
            out string value)
        {
            if (taskNode == null)
            {
                throw new ArgumentNullException("taskNode");
            }

            if (nodeName == null)
            {
                throw new ArgumentNullException("nodeName");
            }

            XPathNavigator node = taskNode.SelectSingleNode(nodeName);
            value = node?.Value;
            return node != null;
        }

        /// <summary>
        /// Reads the bool node value.
        /// </summary>
        /// <param name="taskNode">The task node.</param>
        /// <param name="nodeName">Name of the node.</param>
        /// <returns>The bool.</returns>
        protected virtual bool ReadTaskBoolNodeValue(
            XPathNavigator taskNode,
            string nodeName)
        {
            if (taskNode == null)
            {
                throw new ArgumentNullException("taskNode");
            }

            if (nodeName == null)
            {
                throw new ArgumentNullException("nodeName");
            }

            XPathNavigator node = taskNode.SelectSingleNode(nodeName);

            if (node == null)
            {
                throw new InvalidTaskXmlException("The task xml contains no '" + nodeName + "' node.");
            }

            // Only "1" and "0" are accepted; "true", "false" and values padded with whitespace are
            // rejected.
            if (node.Value != "1" && node.Value != "0")
            {
                throw new InvalidTaskXmlException("The task xml contains an '" + nodeName + "' that does not contain a bool value.");
            }

            return node.Value == "1";
        }

        /// <summary>
        /// Reads the date time node value.
        /// </summary>
        /// <param name="taskNode">The task node.</param>
        /// <param name="nodeName">Name of the node.</param>
        /// <returns>The date time.</returns>
        protected virtual DateTime ReadTaskDateTimeNodeValue(
            XPathNavigator taskNode,
            string nodeName)
        {
            if (taskNode == null)
            {
                throw new ArgumentNullException("taskNode");
            }

            if (nodeName == null)
            {
                throw new ArgumentNullException("nodeName");
            }

            XPathNavigator node = taskNode.SelectSingleNode(nodeName);

            if (node == null)
            {
                throw new InvalidTaskXmlException("The task xml contains no '" + nodeName + "' node.");
            }
            // The value is parsed with the invariant culture so the result does not depend on
            // server locale; text without a zone is treated as local time.
            if (!DateTime.TryParse(node.Value, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime val))
            {
                throw new InvalidTaskXmlException("The task xml contains an '" + nodeName + "' that does not contain a valid date time.");
            }
            // The value is converted to UTC, so a local-time input is shifted by the machine's
            // offset. For example, 12:00 at UTC+2 becomes 10:00 UTC.
            return val.ToUniversalTime();
        }

        /// <summary>
        /// Reads the integer node value.
        /// </summary>
        /// <param name="taskNode">The task node.</param>
        /// <param name="nodeName">Name of the node.</param>
        /// <returns>The integer.</returns>
        protected virtual int ReadTaskIntegerNodeValue(
            XPathNavigator taskNode,
            string nodeName)
        {
            if (taskNode == null)
            {
                throw new ArgumentNullException("taskNode");
            }

            if (nodeName == null)
            {
                throw new ArgumentNullException("nodeName");
            }

            XPathNavigator node = taskNode.SelectSingleNode(nodeName);

            if (node == null)
            {
                throw new InvalidTaskXmlException("The task xml contains no '" + nodeName + "' node.");
            }
            // Invariant culture with NumberStyles.Integer allows a leading sign and surrounding
            // whitespace but no thousands separators. Values outside the int range fail here.
            if (!int.TryParse(node.Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out int val))
            {
                throw new InvalidTaskXmlException("The task xml contains an '" + nodeName + "' that does not contain a valid integer.");
            }

            return val;
        }

        /// <summary>
        /// Reads the uri node value.
        /// </summary>
        /// <param name="taskNode">The task node.</param>
        /// <param name="nodeName">Name of the node.</param>
        /// <returns>The uri.</returns>
        protected virtual Uri ReadTaskUriNodeValue(
            XPathNavigator taskNode,
            string nodeName)
        {
            if (taskNode == null)
            {
                throw new ArgumentNullException("taskNode");
            }

            if (nodeName == null)
            {
                throw new ArgumentNullException("nodeName");
            }

            XPathNavigator node = taskNode.SelectSingleNode(nodeName);

            if (node == null)
            {
                throw new InvalidTaskXmlException("The task xml contains no '" + nodeName + "' node.");
            }
            // Only absolute URIs pass, so a relative path such as "cam/1" is rejected.
            if (!Uri.TryCreate(node.Value, UriKind.Absolute, out Uri val))
            {
                throw new InvalidTaskXmlException("The task xml contains an '" + nodeName + "' that does not contain a valid uri.");
            }

            return val;
        }

        /// <summary>
        /// Calculates the estimated end time.
        /// </summary>
        /// <param name="taskStartTimeUtc">The task start time UTC.</param>
        /// <param name="percentComplete">The percent complete.</param>
        /// <returns>The calculated estimate.</returns>
        public static DateTime CalculateEstimatedEndTime(DateTime taskStartTimeUtc, int percentComplete)
        {
            // Callers may pass local time; converting first keeps the subtraction in UTC.
            taskStartTimeUtc = taskStartTimeUtc.ToUniversalTime();

            DateTime estimatedEnd = DateTime.MinValue;
            // For 0 or a negative percent no estimate is possible, and DateTime.MinValue is
            // returned.
            if (percentComplete > 0)
            {
                TimeSpan elapsedTime = DateTime.UtcNow.Subtract(taskStartTimeUtc);
                // This scales elapsed time to the full 100%. For example, 30 s elapsed at 25%
                // gives 120 s total, so the end is start + 120 s. Values above 100 give an end
                // earlier than now.
                double workTime = elapsedTime.TotalMilliseconds / percentComplete * 100;
                estimatedEnd = taskStartTimeUtc.AddMilliseconds(workTime);
            }
            return estimatedEnd;
        }
        #endregion
    }
}
