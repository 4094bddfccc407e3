/*
 * Picks the receiver that formats the source part of an alarm's text. It chooses by message id for
 * grouped messages, by state type for state changes, or by event id for events. Each branch wraps
 * the source in a GroupSourceMessageInfo or SourceMessageInfo and returns a receiver whose format
 * string describes a camera, recording server, service, server or group. Inputs that match no case
 * return null.
 */
using System;
using VideoOS.CUDAPlugin.MessageHandlers.SourceMessageHandlers;
using VideoOS.Platform;

namespace VideoOS.CUDAPlugin.MessageHandlers
{
    public class CUDASourceMessageFactory : ICUDASourceMessageFactory
    {
        public ISourceMessageReceiver GetGroupReceiver(int messageId, FQID source)
        {
            // Ids in the first list get the "multiple cameras on recording server" text and ids in
            // the second list get the "multiple items on server" text; any other id returns null.
            switch (messageId)
            {
                case 105:
                case 1500:
                case 1507:
                case 1508:
                case 1509:
                case 1515:
                    return new CameraGroupOnServerSourceMessageReceiver(new GroupSourceMessageInfo(source));
                case 156:
                case 1501:
                case 1502:
                case 1503:
                case 1504:
                case 1505:
                case 1506:
                case 1510:
                case 1511:
                case 1512:
                case 1513:
                case 1514:
                case 1516:
                    return new GroupOnServerSourceMessageReceiver(new GroupSourceMessageInfo(source));                                        
                default:
                    return null;
            }
        }

        public ISourceMessageReceiver GetReceiver(Common.State.IState state, Item source)
        {
            SourceMessageInfo sourceInfo = new SourceMessageInfo(source);

            // Each listed state type value maps to exactly one receiver. For example, type 11
            // gives the recording server text and type 14 gives the plain server text; unlisted
            // values fall through to null.
            if (state.StateType.Equals(10))
            {
                return new CameraOnRecordingServerSourceMessageReceiver(sourceInfo);
            }
            else if (state.StateType.Equals(7) ||
                     state.StateType.Equals(11) ||
                     state.StateType.Equals(12))
            {
                return new RecordingServerSourceMessageReceiver(sourceInfo);
            }
            else if (state.StateType.Equals(3) ||                     
                     state.StateType.Equals(4) ||
                     state.StateType.Equals(5))
            {
                return new CameraSourceMessageReceiver(sourceInfo);
            }
            else if (state.StateType.Equals(8))
            {
                return new ServiceSourceMessageReceiver(sourceInfo);
            }            
            else if (state.StateType.Equals(1) ||
                     state.StateType.Equals(2) ||
                     state.StateType.Equals(6) ||
                     state.StateType.Equals(14))                     
            {
                return new ServerSourceMessageReceiver(sourceInfo);
            }

            return null;
        }

        public ISourceMessageReceiver GetReceiver(Guid eventId, Item source)
        {
            SourceMessageInfo sourceInfo = new SourceMessageInfo(source);

            // The six database and archive events are attributed to a recording server, and a
            // failed automatic activation is attributed to a plain server.
            if (eventId.Equals(CUDAMessageMap.ArchiveNotFinished) ||
                eventId.Equals(CUDAMessageMap.DatabaseDiskFullAutoArchive) ||
                eventId.Equals(CUDAMessageMap.DatabaseDiskFull) ||
                eventId.Equals(CUDAMessageMap.DatabaseFullAutoArchive) ||
                eventId.Equals(CUDAMessageMap.DatabaseRepair) ||
                eventId.Equals(CUDAMessageMap.DatabaseDiskUnavailable))
            {
                return new RecordingServerSourceMessageReceiver(sourceInfo);
            }
            else if (eventId.Equals(CUDAMessageMap.AutomaticActivationFailed))
            {
                return new ServerSourceMessageReceiver(sourceInfo);
            }            
            return null;
        }
    }
}
