/*
 * Round-trips three parts of the mobile protocol. A login command goes through the XML or JSON
 * serializer and the CommandsSeparator that splits incoming bytes into messages. Export parameters
 * pass through a Command, and a binary frame header goes through network byte order and back.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.Portable.MetaChannel.Serializers;
using VideoOS.Mobile.Portable.Utilities;
using VideoOS.Mobile.Portable.VideoChannel.Binary;
using VideoOS.Mobile.Portable.VideoChannel.Params;
using Xunit;

namespace VideoOS.Tests.Mobile
{
    public class MobileProtocolTests
    {
        [Theory]
        [InlineData("text/xml")]
        [InlineData("application/json")]
        public void LoginCommand_SerialisedAndParsedBack_KeepsItsParameters(string contentType)
        {
            // The password holds a space and the XML-special characters <, & and >, so escaping in
            // both content types is part of what is checked.
            var login = new LoginSettingsParams
            {
                LoginType = UserType.Basic,
                UserName = "operator",
                Password = "p@ss w0rd<&>",
                ClientType = ClientTypes.MobileClient
            };
            // Type and kind are set first; ConvertToCommand then adds the login parameters to the
            // same command by ref.
            var command = new Command();
            command.SetCommandType(Command.CommandTypes.Command);
            command.SetCommandKind(Command.CommandKinds.LogIn);
            login.ConvertToCommand(ref command, false, null);
            var serializer = MessageSerializerFactory.CreateSerializer<CommunicationEntry>(contentType);
            var stream = new MemoryStream();
            serializer.Serialize(new CommunicationEntry { ConnectionId = "connection-1", Command = command }, stream);
            // The serialized bytes do not carry the \r\n\r\n terminator that lets
            // CommandsSeparator find where a message ends, so it is appended here.
            var wire = stream.ToArray().Concat(Encoding.ASCII.GetBytes("\r\n\r\n")).ToArray();

            CommunicationEntry received = null;
            var separator = new CommandsSeparator(serializer) { MessageEvent = entry => received = entry };

            // MessageEvent fires inside ProcessBuffer, which is why received is already set once
            // ProcessBuffer returns Ok.
            Assert.Equal(ErrorCodes.Ok, separator.ProcessBuffer(new ByteBuffer(wire, 0, wire.Length)));
            Assert.Equal("connection-1", received.ConnectionId);
            Assert.Equal(Command.CommandKinds.LogIn, received.Command.GetCommandKind());
            var parsed = new LoginSettingsParams(received.Command);
            Assert.Equal(UserType.Basic, parsed.LoginType);
            Assert.Equal("operator", parsed.UserName);
            Assert.Equal("p@ss w0rd<&>", parsed.Password);
            Assert.Equal(ClientTypes.MobileClient, parsed.ClientType);
        }

        [Fact]
        public void ExportCommand_ReadBack_KeepsItsPasswordAndAudioChoice()
        {
            var export = new ExportParams { ExportId = Guid.NewGuid(), Password = "secret", IncludeAudio = true };
            var command = new Command();
            // The ExportParams constructor below reads back what ConvertToCommand writes into the
            // command.
            export.ConvertToCommand(ref command);

            var parsed = new ExportParams(command);
            Assert.Equal("secret", parsed.Password);
            Assert.True(parsed.IncludeAudio);
            // The audio flag is its own bit: an export id and keep-originals do not set it.
            Assert.False(new ExportParams { ExportId = Guid.NewGuid(), KeepOriginals = true }.CheckForMask(ExportParamsHelper.ParamMask.IncludeAudio));
        }

        [Fact]
        public void FrameHeader_WrittenInNetworkOrderAndReadBack_KeepsItsFields()
        {
            var header = new MainHeaderExt
            {
                VideoID = Guid.NewGuid(),
                TimeStampUtcMs = 1600000000123,
                FrameCount = 7,
                FrameSizeBytes = 4096,
                HeaderVersion = 40,
                HeaderSizeBytes = 40
            };
            BinaryFrameGenerator.AddExtension(ref header, true, 0x01, 48);

            // Invert swaps the fields into network byte order before 40 bytes are written. Reading
            // back needs the same Invert call, because the swap works in both directions.
            var wire = BinaryFrameHeaderHelper.Instance.WriteStruct(header, 40, BinaryFrameInvertor.Invert, true);

            Assert.Equal(40, wire.Length);
            // FrameCount 7 sits big-endian at offset 24, and offset 36 holds 88, the 40-byte
            // header size plus the 48 passed to AddExtension.
            Assert.Equal(new byte[] { 0, 0, 0, 7 }, wire.Skip(24).Take(4));
            Assert.Equal(new byte[] { 0, 0, 0, 88 }, wire.Skip(36).Take(4));
            var read = BinaryFrameHeaderHelper.Instance.ReadStruct<MainHeaderExt>(wire);
            BinaryFrameInvertor.Invert(ref read);
            // Comparing the whole struct shows that no field is lost or shifted by the round trip.
            Assert.Equal(header, read);
        }
    }
}
