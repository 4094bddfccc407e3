/*
 * Builds `Connection` objects from the static settings below. Each static is read when a method
 * runs, so changing one affects only connections created afterwards. `Create` only constructs a
 * connection. `CreateWithConnectionId` first opens a probe connection to read the server
 * capabilities and then disposes it. It then builds a connection tied to the given connection id
 * and checks that id with a capabilities request before returning it.
 */
using System;
using System.Collections.Generic;
using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Mobile.SDK.Portable.Server.Communication;
using VideoOS.Mobile.SDK.Portable.Server.Interfaces;

namespace VideoOS.Mobile.SDK.Portable.Server.Base.Connection
{
    public static class ConnectionFactory
    {
        public static string CommandAlias = Aliases.HttpCommunicationAlias;
        public static string VideoAlias = Aliases.HttpVideoAlias;
        public static string AudioAlias = Aliases.HttpAudioAlias;
        public static bool UsePlainAuthentication = false;
        public static bool RequireCommandEncryption = false;
        public static List<VideoOS.Mobile.Portable.MetaChannel.Command.CommandKinds> CommandEncryptionList = null;
        public static IReadOnlyDictionary<string,string> HttpHeaders = null;
        /// <summary>
        /// Used only by `CreateWithConnectionId`, for both the connect call and the capabilities
        /// check. `Create` does not read it.
        /// </summary>
        public static TimeSpan MaxCommandTimeout = TimeSpan.FromSeconds(5);
        /// <summary>
        /// Only constructs the connection. No request is sent here, so the caller still has to
        /// connect.
        /// </summary>
        public static Connection Create(VideoOS.Mobile.Portable.MetaChannel.ChannelTypes channelType, string ipAddress, uint port)
        {
            return new Connection(channelType, ipAddress, port, CommandAlias, UsePlainAuthentication, RequireCommandEncryption, CommandEncryptionList, HttpHeaders, VideoAlias, AudioAlias);
        }

        public static Connection CreateWithConnectionId(VideoOS.Mobile.Portable.MetaChannel.ChannelTypes channelType, string ipAddress, uint port, string connectionId)
        {
            var conn = Create(channelType, ipAddress, port);
            // Probe connection. A non-OK error code means the channel type, address or port could
            // not be reached, so the probe is disposed before the exception is thrown.
            var resp = conn.Connect(new ConnectParams(), MaxCommandTimeout);
            if (resp.ErrorCode != VideoOS.Mobile.Portable.MetaChannel.ErrorCodes.OK)
            {
                conn.Dispose();
                throw new ArgumentOutOfRangeException("Check ChannelType, IP and Port");
            }
            var capabilities = new ServerCapabilities();
            // Capabilities are read into a separate `ServerCapabilities` instance before the probe
            // connection is disposed on the next line.
            capabilities.InitFromAnother(conn.ServerCapabilities);
            conn.DisposeQuiet();
            // This constructor takes the connection id and the saved capabilities. The
            // plain-authentication, encryption and header statics are not passed to it.
            var retConn = new Connection(channelType, ipAddress, port, connectionId, capabilities, CommandAlias, VideoAlias, AudioAlias);
            // The capabilities request confirms that the server accepts the connection id. On
            // failure the new connection is disposed and an exception is thrown, so callers never
            // receive an unverified connection.
            var capabilitiesResp = retConn.Utilities.GetCapabilities(new CapabilitiesParams(), MaxCommandTimeout);
            if (capabilitiesResp.ErrorCode != VideoOS.Mobile.Portable.MetaChannel.ErrorCodes.OK)
            {
                retConn.Dispose();
                throw new ArgumentOutOfRangeException("Check ConnectionId");
            }
            return retConn;
        }
    }
}
