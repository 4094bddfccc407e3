using System;
using System.IO;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;
using System.Text;

namespace VideoOS.Common.Integration.Communication
{
    /// <summary>
    /// The line-based channel between the failover server and a recorder's failover responder: TLS
    /// where secure communication is enabled, else the plain network stream. The client presents its
    /// token as the first line and the server answers whether it accepts it; a refused token is an
    /// <see cref="UnauthorizedAccessException"/> on both sides, a failed TLS handshake an
    /// <see cref="AuthenticationException"/>. Messages are lines ending with CR LF.
    /// </summary>
    public sealed class SslOrNetworkStream : IDisposable
    {
        private const string TokenAccepted = "TOKEN OK";
        private const string TokenRefused = "TOKEN REFUSED";

        private readonly Socket _socket;
        private readonly Stream _stream;

        private SslOrNetworkStream(Socket socket, Stream stream)
        {
            _socket = socket;
            _stream = stream;
        }

        /// <summary>
        /// The server side: authenticates with the certificate of the encryption configuration where
        /// it is enabled, reads the client's token (at most tokenMaxSize bytes) and validates it.
        /// </summary>
        public static SslOrNetworkStream CreateServer(Socket socket, int timeout, IEncryptionConfiguration encryptionConfiguration,
            int tokenMaxSize, Func<string, X509Certificate2> findServerCertificate, Func<string, bool> validateToken)
        {
            socket.ReceiveTimeout = timeout;
            socket.SendTimeout = timeout;
            Stream stream = new NetworkStream(socket, false);
            if (encryptionConfiguration != null && encryptionConfiguration.Enabled)
            {
                var sslStream = new SslStream(stream, false);
                sslStream.AuthenticateAsServer(findServerCertificate(encryptionConfiguration.CertificateHash), false, SslProtocols.Tls12, false);
                stream = sslStream;
            }
            var result = new SslOrNetworkStream(socket, stream);
            try
            {
                string token = result.ReadEncodedToCrLf(Encoding.UTF8, tokenMaxSize);
                bool accepted = !string.IsNullOrEmpty(token) && validateToken(token);
                result.WriteEncodedWithCrLf(Encoding.UTF8, accepted ? TokenAccepted : TokenRefused);
                if (!accepted)
                    throw new UnauthorizedAccessException("The client's token was refused.");
                return result;
            }
            catch
            {
                result.Dispose();
                throw;
            }
        }

        /// <summary>
        /// The client side: authenticates the server as targetHost where secure, then presents the
        /// token.
        /// </summary>
        public static SslOrNetworkStream CreateClient(Socket socket, bool secure, string targetHost, int receiveTimeout, string token)
        {
            socket.ReceiveTimeout = receiveTimeout;
            Stream stream = new NetworkStream(socket, false);
            if (secure)
            {
                var sslStream = new SslStream(stream, false);
                sslStream.AuthenticateAsClient(targetHost, null, SslProtocols.Tls12, false);
                stream = sslStream;
            }
            var result = new SslOrNetworkStream(socket, stream);
            try
            {
                result.WriteEncodedWithCrLf(Encoding.UTF8, token ?? string.Empty);
                if (result.ReadEncodedToCrLf(Encoding.UTF8, 100) != TokenAccepted)
                    throw new UnauthorizedAccessException("The server refused the token.");
                return result;
            }
            catch
            {
                result.Dispose();
                throw;
            }
        }

        /// <summary>Whether the socket is still connected.</summary>
        public bool Connected
        {
            get { return _socket.Connected; }
        }

        /// <summary>Whether data waits to be read.</summary>
        public bool DataAvailable()
        {
            return _socket.Available > 0;
        }

        /// <summary>
        /// Reads one line, without its CR LF, of at most maxBytes bytes.
        /// </summary>
        /// <exception cref="IOException">The stream ended, or the line is longer than maxBytes.</exception>
        public string ReadEncodedToCrLf(Encoding encoding, int maxBytes)
        {
            var bytes = new MemoryStream();
            while (true)
            {
                int b = _stream.ReadByte();
                if (b < 0)
                    throw new IOException("The connection was closed.");
                if (b == '\n')
                    break;
                if (bytes.Length >= maxBytes)
                    throw new IOException("The message is longer than " + maxBytes + " bytes.");
                bytes.WriteByte((byte)b);
            }
            byte[] line = bytes.ToArray();
            int length = line.Length > 0 && line[line.Length - 1] == '\r' ? line.Length - 1 : line.Length;
            return encoding.GetString(line, 0, length);
        }

        /// <summary>Writes the text and CR LF.</summary>
        public void WriteEncodedWithCrLf(Encoding encoding, string text)
        {
            byte[] bytes = encoding.GetBytes(text + "\r\n");
            _stream.Write(bytes, 0, bytes.Length);
            _stream.Flush();
        }

        public void Dispose()
        {
            _stream.Dispose();
        }
    }
}
