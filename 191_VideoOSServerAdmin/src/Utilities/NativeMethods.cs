using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;

namespace VideoOS.Server.Admin.Utilities
{
    /// <summary>
    /// P/Invoke declarations plus managed wrappers for account and computer names, ini files and
    /// the self-signed certificate of the web site.
    /// </summary>
    internal static class NativeMethods
    {
        private const int ERROR_INSUFFICIENT_BUFFER = 122;
        private const uint DS_IS_DNS_NAME = 0x00020000;
        private const uint DS_RETURN_FLAT_NAME = 0x80000000;

        internal enum COMPUTER_NAME_FORMAT
        {
            ComputerNameNetBIOS,
            ComputerNameDnsHostname,
            ComputerNameDnsDomain,
            ComputerNameDnsFullyQualified,
            ComputerNamePhysicalNetBIOS,
            ComputerNamePhysicalDnsHostname,
            ComputerNamePhysicalDnsDomain,
            ComputerNamePhysicalDnsFullyQualified
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct DOMAIN_CONTROLLER_INFO
        {
            public string DomainControllerName;
            public string DomainControllerAddress;
            public uint DomainControllerAddressType;
            public Guid DomainGuid;
            public string DomainName;
            public string DnsForestName;
            public uint Flags;
            public string DcSiteName;
            public string ClientSiteName;
        }

        [DllImport("advapi32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern bool LookupAccountSid(string systemName, byte[] sid, StringBuilder name, ref int nameLength,
            StringBuilder referencedDomainName, ref int referencedDomainNameLength, out AccountType use);

        [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern bool GetComputerNameEx(COMPUTER_NAME_FORMAT nameType, StringBuilder buffer, ref int size);

        [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern bool DnsHostnameToComputerName(string hostname, StringBuilder computerName, ref int size);

        [DllImport("netapi32.dll", CharSet = CharSet.Unicode)]
        private static extern int DsGetDcName(string computerName, string domainName, IntPtr domainGuid, string siteName, uint flags, out IntPtr domainControllerInfo);

        [DllImport("netapi32.dll")]
        private static extern int NetApiBufferFree(IntPtr buffer);

        [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        internal static extern bool WritePrivateProfileString(string section, string key, string value, string fileName);

        [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        internal static extern uint GetPrivateProfileString(string section, string key, string defaultValue, StringBuilder returnedString, int size, string fileName);

        /// <summary>
        /// The account name of a binary SID, with its domain and account type; a SID that cannot be
        /// looked up throws a <see cref="Win32Exception"/> with the system's error code.
        /// </summary>
        internal static string SidToName(byte[] sid, out string domainName, out AccountType accountType)
        {
            int nameLength = 256;
            int domainLength = 256;
            while (true)
            {
                var name = new StringBuilder(nameLength);
                var domain = new StringBuilder(domainLength);
                if (LookupAccountSid(null, sid, name, ref nameLength, domain, ref domainLength, out accountType))
                {
                    domainName = domain.ToString();
                    return name.ToString();
                }
                int error = Marshal.GetLastWin32Error();
                if (error != ERROR_INSUFFICIENT_BUFFER)
                {
                    throw new Win32Exception(error);
                }
            }
        }

        /// <summary>
        /// The computer's name in that format, or null when the call fails.
        /// </summary>
        internal static string GetComputerNameEx(COMPUTER_NAME_FORMAT format)
        {
            var buffer = new StringBuilder(1024);
            int size = buffer.Capacity;
            return GetComputerNameEx(format, buffer, ref size) ? buffer.ToString() : null;
        }

        /// <summary>
        /// The NetBIOS name of a DNS host name, or null when the call fails.
        /// </summary>
        internal static string DnsHostnameToComputerName(string hostname)
        {
            var buffer = new StringBuilder(1024);
            int size = buffer.Capacity;
            return DnsHostnameToComputerName(hostname, buffer, ref size) ? buffer.ToString() : null;
        }

        /// <summary>
        /// The NetBIOS (flat) name of a domain given by its DNS name, from its domain controller;
        /// null when no controller answers.
        /// </summary>
        internal static string GetNetBIOSDomainName(string dnsDomainName)
        {
            IntPtr info;
            if (DsGetDcName(null, dnsDomainName, IntPtr.Zero, null, DS_IS_DNS_NAME | DS_RETURN_FLAT_NAME, out info) != 0)
            {
                return null;
            }
            try
            {
                return ((DOMAIN_CONTROLLER_INFO)Marshal.PtrToStructure(info, typeof(DOMAIN_CONTROLLER_INFO))).DomainName;
            }
            finally
            {
                NetApiBufferFree(info);
            }
        }

        /// <summary>
        /// A new self-signed RSA certificate for server authentication, with its private key, as a
        /// PFX protected by the password.
        /// </summary>
        internal static byte[] CreateSelfSignCertificatePfx(string x500Name, DateTime startTime, DateTime endTime, string password)
        {
            using (RSA rsa = RSA.Create(2048))
            {
                var request = new CertificateRequest(x500Name, rsa, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
                request.CertificateExtensions.Add(new X509EnhancedKeyUsageExtension(new OidCollection { new Oid("1.3.6.1.5.5.7.3.1") }, false));
                using (X509Certificate2 certificate = request.CreateSelfSigned(startTime, endTime))
                {
                    return certificate.Export(X509ContentType.Pfx, password);
                }
            }
        }
    }
}
