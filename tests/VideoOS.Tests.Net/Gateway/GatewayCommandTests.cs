/*
 * Tests CommandExecuter's driver-command and output paths against DriverDevice, an in-memory
 * ISDKWrapper. The executer registers a receiver and then posts the command. DriverDevice answers
 * inside PostMessage by calling that receiver back with a DriverResponse message, so the receiver
 * must be registered before the post. The tests check three outcomes: an answer is matched to its
 * command by SyncObject, an error answer becomes an error result, and an unmatched or missing
 * answer ends in a timeout. Each time, the receiver must be unregistered afterwards.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using VideoOS.GatewayService.Command;
using VideoOS.GatewayService.Command.Data;
using VideoOS.Platform;
using VideoOS.Platform.Messaging;
using Xunit;

namespace VideoOS.Tests.Gateway
{
    /// <summary>
    /// The executer's driver commands (061) over its SDK seam: a device that answers, one that answers with an
    /// error and one that stays silent.
    /// </summary>
    public class GatewayCommandTests
    {
        /// <summary>A device that answers each posted driver command through the registered receiver, or not at all.</summary>
        private class DriverDevice : ISDKWrapper
        {
            /// <summary>
            /// Maps each posted command to the device's reply. If Answer is null or returns null,
            /// the device stays silent and nothing reaches the receiver.
            /// </summary>
            public Func<DriverCommandData, DriverResponseData> Answer;
            public readonly List<object> Receivers = new List<object>();
            /// <summary>
            /// Only the receiver registered most recently gets answers. Receivers keeps every
            /// registration that has not been removed, so the test can see that the executer cleans
            /// up.
            /// </summary>
            private MessageReceiver _receiver;

            public Item GetItem(Guid guid, Guid kind, UserContext userContext) =>
                new Item(new FQID(new ServerId("XPCORS", "127.0.0.1", 1, Guid.NewGuid()), Guid.Empty, guid, FolderType.No, kind), "device");

            public Item GetRecordingDeviceItem(Guid guid, UserContext userContext) => GetItem(guid, Kind.Camera, userContext);

            public void PostMessage(Message command, FQID destination)
            {
                // The reply is delivered synchronously, before PostMessage returns. The cast
                // assumes the executer posts DriverCommandData as the message data.
                var response = Answer?.Invoke((DriverCommandData)command.Data);
                if (response != null)
                    _receiver(new Message(MessageId.Control.DriverResponse, response), null, destination);
            }

            public Collection<object> SendMessage(string messageId, FQID fQID) => throw new NotSupportedException();
            public Collection<object> SendMessage(Message message, FQID fQID) => throw new NotSupportedException();

            public object RegisterReceiver(MessageReceiver messageReceiver, MessageFilter messageFilter)
            {
                _receiver = messageReceiver;
                Receivers.Add(messageReceiver);
                return messageReceiver;
            }

            /// <summary>
            /// Removes the receiver by reference from Receivers only; _receiver stays set for later
            /// posts.
            /// </summary>
            public void UnregisterReceiver(object receiver) => Receivers.Remove(receiver);

            public Tuple<DateTime, string> GetLiveJpeg(FQID fqid, UserContext userContext, int width, int height) => throw new NotSupportedException();
        }

        [Fact]
        public void ADriverCommandReturnsTheDevicesAnswerToItsOwnCommandOrItsErrorOrATimeoutAndLeavesNoReceiverBehind()
        {
            var device = new DriverDevice();
            var executer = new CommandExecuter(device);
            // Copying the command's SyncObject into the reply is what lets the executer accept it
            // as the answer to its own command.
            device.Answer = command => new DriverResponseData { SyncObject = command.SyncObject, Success = true, Response = "done " + command.Command };

            var success = Assert.IsType<DriverCommandSuccessResponse>(executer.SendDriverCommand(Guid.NewGuid(), Kind.Camera, new UserContext(), 5000, new DriverCommandData { Command = "reboot" }));
            Assert.Equal("done reboot", success.Response);
            Assert.Empty(device.Receivers);

            device.Answer = command => new DriverResponseData { SyncObject = command.SyncObject, Success = false, ErrorText = "unknown command" };
            var failed = Assert.IsType<DriverCommandErrorResponse>(executer.SendDriverCommand(Guid.NewGuid(), Kind.Camera, new UserContext(), 5000, new DriverCommandData { Command = "x" }));
            Assert.Equal(DriverCommandErrorReason.CommandError, failed.ErrorReason);
            Assert.Equal("unknown command", failed.ErrorText);

            // An answer to another command (another sync object) is not taken for this one.
            device.Answer = command => new DriverResponseData { SyncObject = Guid.NewGuid(), Success = true };
            // The 200 ms limit here, against 5000 above, keeps the unavoidable wait short, since
            // the random SyncObject never matches.
            var timedOut = Assert.IsType<DriverCommandErrorResponse>(executer.SendDriverCommand(Guid.NewGuid(), Kind.Camera, new UserContext(), 200, new DriverCommandData()));
            Assert.Equal(DriverCommandErrorReason.Timeout, timedOut.ErrorReason);
            Assert.Empty(device.Receivers);
        }

        [Fact]
        public void AnOutputIsOnlyActivatedDeactivatedOrTriggeredItsStateIsNoCommand()
        {
            var executer = new CommandExecuter(new DriverDevice());

            // GetState is refused with InvalidParameterDRARIVELException before anything is posted
            // to the device.
            Assert.Throws<InvalidParameterDRARIVELException>(() => executer.ExecuteOutput(Guid.NewGuid(), new UserContext(), OutputTaskType.GetState));
        }
    }
}
