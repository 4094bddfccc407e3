using System;
using System.Text;
using System.Security.Cryptography;
using System.IO;
using System.Diagnostics;
using System.Globalization;

namespace VideoOS.Common.Utilities.Network
{
    /// <summary>
    /// Remote Desktop helper function
    /// </summary>
    public static class RemoteDesktop
    {
        /// <summary>
        /// Starts remote desktop client and lets you connect to defined server with given username and password
        /// </summary>
        /// <param name="server">URI of the server to connect to</param>
        /// <param name="userName">User name (or domain name and user name, if number is given here with backslash separating two values)</param>
        /// <param name="password">Password</param>
        public static void StartRemoteDesktopClient(Uri server, string userName, string password)
        {
            if (server == null) throw new ArgumentNullException("server");

            if (userName == null) userName = string.Empty;
            if (password == null) password = string.Empty;

            string domain = string.Empty;
            string user;

            // Microsoft Windows server login format: "domain\user"
            if (userName.Contains(@"\"))
            {
                // Only the first two parts are used, so text after a second backslash is dropped.
                string[] userNameParts = userName.Split('\\');
                domain = userNameParts[0];
                user = userNameParts[1];
            }
            else
            {
                user = userName;
            }

            // Prepare RDP file
            string rdpFile = CreateRdpFile(server, domain, user, password);

            // Run application
            Process.Start("mstsc", "\"" + rdpFile + "\"");
        }

        /// <summary>
        /// Creates RDP file
        /// </summary>
        /// <param name="server">URI of the server to connect to</param>
        /// <param name="domain">Domain on the login information</param>
        /// <param name="user">User on the login information</param>
        /// <param name="password">Password</param>
        private static string CreateRdpFile(Uri server, string domain, string user, string password)
        {
            // Encrypt the password
            string encodedPassword = EncodePassword(password);

            // RDP file format
            StringBuilder rdpFileContent = new StringBuilder();
            // The values are written into the file as they are, so a newline in any of them would
            // start another setting line.
            rdpFileContent.AppendFormat("domain:s:{0}", domain);
            rdpFileContent.AppendLine();
            rdpFileContent.AppendFormat("username:s:{0}", user);
            rdpFileContent.AppendLine();
            rdpFileContent.AppendFormat("full address:s:{0}", server.Host);
            rdpFileContent.AppendLine();
            rdpFileContent.AppendFormat("password 51:b:{0}", encodedPassword);
            rdpFileContent.AppendLine();
            rdpFileContent.AppendLine("screen mode id:i:1");
            rdpFileContent.AppendLine("desktopwidth:i:1024");
            rdpFileContent.AppendLine("desktopheight:i:768");
            rdpFileContent.AppendLine("connect to console:i:1");

            // Save RDP file
            string rdpFile = Path.Combine(Path.GetTempPath(), server.Host + ".rdp");
            using (StreamWriter sw = new StreamWriter(rdpFile, false))
            {
                sw.Write(rdpFileContent.ToString());
            }
            return rdpFile;
        }
 
        /// <summary>
        /// Encodes given password - OS required password in uppercase
        /// </summary>
        /// <param name="password">Password to encode</param>
        /// <returns>Encoded password using Windows user specific encryption (CurrentUser data protection sceme)</returns>
        private static string EncodePassword(string password)
        {
            // The password is encrypted for the current Windows user, so the resulting file only
            // works for that user on this machine.
            byte[] passwordBytes = Encoding.Unicode.GetBytes(password);

            //Protect returns the encrypted bytes, written here as hex
            StringBuilder returnValue = new StringBuilder();
            byte[] protectedBytes = ProtectedData.Protect(passwordBytes, null, DataProtectionScope.CurrentUser);
            foreach (byte protectedByte in protectedBytes)
            {
                // Upper-case hex, two digits per byte, written into the "password 51:b:" field.
                returnValue.Append(protectedByte.ToString("X2", CultureInfo.InvariantCulture));
            }
            return returnValue.ToString();
        }
    }
}
