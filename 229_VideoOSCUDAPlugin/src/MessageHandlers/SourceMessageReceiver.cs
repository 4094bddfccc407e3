using System;
using System.Linq;
using VideoOS.CUDAPlugin.MessageHandlers.SourceMessageHandlers;
using VideoOS.Platform;

namespace VideoOS.CUDAPlugin.MessageHandlers
{
    /// <summary>
    /// A SourceMessageReceiver gets a source name and a parent name and use it for creating a message.
    /// </summary>
    /// <remarks>
    /// Source message examples: 
    /// '[cameraName]' Recording Timeout
    /// '[cameraName]' (Recording server) Database Disk Full
    /// '[cameraName]' (Service) was stopped
    /// '[serverName]' Failed User Authentication
    /// '[eventSource]' was triggered on '[eventSourceParentName]'
    /// </remarks>
    public class SingleSourceMessageReceiver : ISourceMessageReceiver
    {
        /// <summary>
        /// Formats a template with the source name in {0}.
        /// </summary>
        String _message;

        ISourceMessageInfo _sourceInfo;

        public SingleSourceMessageReceiver(String message, ISourceMessageInfo sourceInfo)
        {
            _message = message;
            _sourceInfo = sourceInfo;
        }

        public String GetMessage()
        {
            return SourceFormatter.CreateSingleSourceMessage(_message, _sourceInfo);
        }
    }

    public class RecordingServerSourceMessageReceiver : SingleSourceMessageReceiver
    {
        public RecordingServerSourceMessageReceiver(ISourceMessageInfo sourceInfo)
            : base("'{0}' (Recording/Failover server)", sourceInfo) { }        
    }

    public class ServerSourceMessageReceiver : SingleSourceMessageReceiver
    {
        public ServerSourceMessageReceiver(ISourceMessageInfo sourceInfo)
            : base("'{0}'", sourceInfo)
        {
        }
    }

    /// <summary>
    /// A SourceMessageReceiver gets a source name and a parent name and use it for creating a message.
    /// </summary>
    /// <remarks>
    /// Source And Parent message examples:
    /// '[cameraName]' on recording server '[recordingServerName]'
    /// </remarks>
    public class SingleParentMessageReceiver : ISourceMessageReceiver
    {
        String _message;

        ISourceMessageInfo _sourceInfo;

        public SingleParentMessageReceiver(String message, ISourceMessageInfo sourceInfo)
        {
            _message = message;
            _sourceInfo = sourceInfo;
        }

        public String GetMessage()
        {
            return SourceFormatter.CreateSingleParentMessage(_message, _sourceInfo);
        }
    }

    public class CameraGroupOnServerSourceMessageReceiver : SingleParentMessageReceiver
    {
        public CameraGroupOnServerSourceMessageReceiver(ISourceMessageInfo sourceInfo)
            : base("Multiple cameras on recording server '{0}'. Use the System Monitor to get more information", sourceInfo)
        {
        }
    }

    public class GroupOnServerSourceMessageReceiver : SingleParentMessageReceiver
    {
        public GroupOnServerSourceMessageReceiver(ISourceMessageInfo sourceInfo)
            : base("Multiple items on server '{0}'. Use the System Monitor to get more information", sourceInfo) { }
    }

    public class ServiceSourceMessageReceiver : SingleSourceMessageReceiver
    {
        public ServiceSourceMessageReceiver(ISourceMessageInfo sourceInfo)
            : base("'{0}' (Service)", sourceInfo) { }
    }

    public class CameraSourceMessageReceiver : SingleSourceMessageReceiver
    {
        public CameraSourceMessageReceiver(ISourceMessageInfo sourceInfo)
            : base("'{0}'", sourceInfo) { }
    }

    /// <summary>
    /// A SourceMessageReceiver gets a source name and parent name and use it for creating a message.
    /// </summary>
    /// <remarks>
    /// Source And Parent message examples:
    /// '[eventSource]' was triggered on '[eventSourceParentName]'
    /// </remarks>
    public class EventSourceMessageReceiver : ISourceMessageReceiver
    {
        /// <summary>
        /// Used when there is no source info, and for external events.
        /// </summary>
        String _message = "'{0}' was triggered";
        String _messageWithSource = "'{0}' was triggered on '{1}'";

        EventSourceMessageInfo _sourceInfo;

        public EventSourceMessageReceiver(EventSourceMessageInfo sourceinfo)
        {
            _sourceInfo = sourceinfo;
        }

        public string GetMessage()
        {
            if (_sourceInfo != null)
            {                
                // External events have no meaningful parent, so the event source name is shown in
                // its place.
                if (!_sourceInfo.GetSource().Equals(CUDAMessageMap.ExternalEvent))
                {
                    return SourceFormatter.CreateGenericMessageWithParent(_messageWithSource, _sourceInfo);
                }
                else
                {
                    // Event name derived from BaseEventHeader: Source.Type + ":" + Source.Name 
                    return SourceFormatter.CreateGenericMessageEventSourceName(_message, _sourceInfo);
                }
            }            
            // Reached only when _sourceInfo is null, and CreateGenericMessage then calls GetSource
            // on null.
            return SourceFormatter.CreateGenericMessage(_message, _sourceInfo);            
        }
    }

    /// <summary>
    /// A SourceMessageReceiver gets a source name and a parent name and use it for creating a message.
    /// </summary>
    /// <remarks>
    /// Source And Parent message examples:
    /// '[cameraName]' on recording server '[recordingServerName]'
    /// </remarks>
    public class SingleAndParentSourceMessageReceiver : ISourceMessageReceiver
    {
        String _message;

        ISourceMessageInfo _sourceInfo;

        public SingleAndParentSourceMessageReceiver(String message, ISourceMessageInfo sourceInfo)
        {
            _sourceInfo = sourceInfo;
            _message = message;
        }

        public string GetMessage()
        {
            return SourceFormatter.CreateSourceAndParentMessage(_message, _sourceInfo);
        }
    }

    public class CameraOnRecordingServerSourceMessageReceiver : SingleAndParentSourceMessageReceiver
    {
        public CameraOnRecordingServerSourceMessageReceiver(ISourceMessageInfo sourceInfo)
            : base("'{0}' on recording server '{1}'", sourceInfo) { }
    }    
}
