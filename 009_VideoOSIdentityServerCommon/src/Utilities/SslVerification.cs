/*
 * Checks whether a host and port accept a TLS handshake and reports the outcome as an
 * SslEndpointVerificationResult. A TCP connect is started and waited on for at most the timeout.
 * If it connects, an SslStream client handshake runs over the connection. Socket, IO and
 * authentication failures from either stage become result values rather than exceptions, except
 * for argument errors. The same timeout bounds the connect wait and the socket send and receive
 * timeouts.
 */
using System;
using System.IO;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;
using VideoOS.IdentityServer.Common.Utilities.ServerValidation;

namespace VideoOS.IdentityServer.Common.Utilities
{
    public sealed class SslVerification : ISslVerification
    {
        private const int MillisecondsPerSecond = 1000;

        private const int DefaultTimeoutSixtySeconds = 60;

        private const int MinimumTimeoutSeconds = 1;

        /// <summary>
        /// These codes are compared with SocketException.ErrorCode, and the code also uses them to
        /// build its own exceptions, so the outer switch maps real and synthesized failures the
        /// same way.
        /// </summary>
        private const int TimedOut = 10060;

        private const int ConnectionRefused = 10061;

        private const int HostNotFound = 11001;

        public SslVerification()
            : this(DefaultTimeoutSixtySeconds)
        { }

        public SslVerification(
            int timeoutInSeconds)
        {
            // No range check happens here; a value below MinimumTimeoutSeconds is only rejected
            // when VerifyEndpointSupportsSsl runs.
            TimeoutInSeconds = timeoutInSeconds;
        }

        public int TimeoutInSeconds { get; }
                
        public SslEndpointVerificationResult VerifyEndpointSupportsSsl(Uri uri)
        {
            return VerifyEndpointSupportsSsl(uri, TimeoutInSeconds);
        }

        public SslEndpointVerificationResult VerifyEndpointSupportsSsl(
            Uri uri,
            int timeoutInSeconds)
        {
            if (uri == null) throw new ArgumentNullException(nameof(uri));
            if (!uri.IsAbsoluteUri) throw new ArgumentException("Partial Uri can not be validated", nameof(uri));

            // For example, 0 throws, while 1 is accepted and gives 1000 ms send and receive
            // timeouts.
            if (timeoutInSeconds < MinimumTimeoutSeconds)
                throw new ArgumentException($"Timeout must be greater or equal to than {MinimumTimeoutSeconds}",
                    nameof(timeoutInSeconds));

            IAsyncResult asyncResult = null;
            TcpClient tcpClient = null;

            try
            {
                tcpClient = new TcpClient
                {
                    ReceiveTimeout = timeoutInSeconds * MillisecondsPerSecond,
                    SendTimeout = timeoutInSeconds * MillisecondsPerSecond
                };
                asyncResult = tcpClient.BeginConnect(uri.Host, uri.Port, null, null);
                // A connect still pending after the timeout is reported as TimedOut through the
                // outer catch; the finally block then closes the client without ending the
                // connect.
                if (!asyncResult.AsyncWaitHandle.WaitOne(TimeSpan.FromSeconds(timeoutInSeconds)))
                {
                    throw new SocketException(TimedOut);
                }
                // A finished connect that failed still signals the handle, so Connected separates
                // "failed" from "succeeded", and EndConnect rethrows the actual connect error.
                if (!tcpClient.Connected)
                {
                    tcpClient.EndConnect(asyncResult);
                    // Reached only if EndConnect does not rethrow; the failure is then mapped to
                    // EndpointNotFound.
                    throw new SocketException(ConnectionRefused);
                }

                // Only a certificate with no policy errors passes. Any other certificate makes the
                // handshake throw AuthenticationException, which still counts as TLS support.
                RemoteCertificateValidationCallback callback =
                    (sender, certificate, chain, sslPolicyErrors) => sslPolicyErrors == SslPolicyErrors.None;

                var sslStream = new SslStream(tcpClient.GetStream(), false, callback, null);

                try
                {
                    // The Uri host is the name checked against the server certificate.
                    sslStream.AuthenticateAsClient(uri.Host);
                }
                catch (SocketException connectionException)
                {
                    if (connectionException.ErrorCode == TimedOut)
                    {
                        return SslEndpointVerificationResult.TimedOut;
                    }
                    return SslEndpointVerificationResult.UnknownResponse;
                }
                catch (IOException exception)
                {
                    // A handshake that times out at socket level is reported as TimedOut; any
                    // other IO failure is taken as a port that does not speak TLS.
                    if (exception.InnerException != null &&
                        exception.InnerException is SocketException socketException && socketException.ErrorCode == TimedOut)
                    {
                        // Timed out
                        return SslEndpointVerificationResult.TimedOut;
                    }
                    
                    return SslEndpointVerificationResult.SslNotSupported;
                }
                catch (AuthenticationException)
                {
                    // Ssl Supported, but not a valid certificate.
                    return SslEndpointVerificationResult.SslSupportedInvalidCertificate;
                }

                return SslEndpointVerificationResult.SslSupported;
            }
            catch (SocketException se)
            {
                // Codes not listed here, including ones from EndConnect, become UnknownResponse.
                switch (se.ErrorCode)
                {
                    // Connect timeout - also returned when a Connect call is issued to a non open port.
                    case TimedOut:
                        return SslEndpointVerificationResult.TimedOut;
                    // Host not valid.
                    case HostNotFound:
                        return SslEndpointVerificationResult.InvalidHostName;
                    // Host found, but could not find endpoint
                    case ConnectionRefused:
                        return SslEndpointVerificationResult.EndpointNotFound;
                    default:
                        return SslEndpointVerificationResult.UnknownResponse;
                }
            }
            finally
            {
                if (tcpClient != null)
                {
                    // Only a successful connect is ended here; a failed one was already ended in
                    // the try block.
                    if (tcpClient.Connected && asyncResult != null)
                    {
                        tcpClient.EndConnect(asyncResult);
                    }
                    tcpClient.Close();
                }
            }
        }
    }
}
