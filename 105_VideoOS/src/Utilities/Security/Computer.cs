using System;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Text;
using System.ComponentModel;
using System.DirectoryServices.ActiveDirectory;
using System.Management;
using System.Globalization;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Security.AccessControl;
using System.Linq;

namespace VideoOS.Utilities.Security
{
    /// <summary>
    /// Provides access to information about the current machine that Vista Tools extend.
    /// </summary>
    public static class Computer
    {
        /// <summary>
        /// Gets the name of this machine.
        /// </summary>
        /// <returns> The name.</returns>
        /// <remarks> By encapsulating calls to <see cref="Environment.MachineName"/>, the code is enabled for unit testing.</remarks>
        public static string GetName()
        {
            return Environment.MachineName;
        }

        /// <summary>
        /// Returns the join status of the computer. This imports wrapper that calls the NetGetJoinInformation method in the Win32 API Netapi32.dll library.
        /// </summary>
        /// <param name="joinName"> Receives the fully qualified computer name.</param>
        /// <remarks> The computer name, if specified, is the name to use when the system is joined.</remarks>
        /// <returns> Returns the join status of the computer. The join status indicates whether the computer is joined to a workgroup or a domain.
        /// Possible return values are: <see cref="Win32Api.NetJoinStatus.NetSetupUnjoined"/>, <see cref="Win32Api.NetJoinStatus.NetSetupWorkgroupName"/> or
        /// <see cref="Win32Api.NetJoinStatus.NetSetupDomainName"/></returns>
        public static Win32Api.NetJoinStatus GetJoinStatus(out string joinName)
        {
            // joinName is always set, to an empty string when the call fails or the status is
            // unknown, so callers never receive null.
            joinName = string.Empty;
            string stringLocal = null;
            IntPtr ptr = IntPtr.Zero;
            // Stays NetSetupUnknownStatus when the call does not succeed, and that value is what
            // gets returned.
            Win32Api.NetJoinStatus stat = Win32Api.NetJoinStatus.NetSetupUnknownStatus;
            try
            {
                if (Win32Api.NetGetJoinInformation(null, out ptr, out stat) == (int)Win32Api.WindowsError.ERROR_SUCCESS)
                {
                    if (stat != Win32Api.NetJoinStatus.NetSetupUnknownStatus)
                    {
                        // The name is copied into a managed string here because the native buffer
                        // is released in the finally block below.
                        stringLocal = Marshal.PtrToStringUni(ptr);
                    }
                }
            }
            finally
            {
                // The buffer is released whenever the API handed one back, even when the status
                // was unknown and no name was read.
                if (ptr != IntPtr.Zero)
                {
                    Win32Api.NetApiBufferFree(ptr);
                }
            }
            if (stringLocal == null) stringLocal = string.Empty;
            joinName = stringLocal;
            return stat;
        }

        /// <summary>
        /// Resolves an account name to its SID by calling LookupAccountName twice: first to learn
        /// the buffer sizes, then again with buffers of those sizes.
        /// </summary>
        private static SecurityIdentifier GetSecurityIdentifier(string name)
        {
            Byte[] sid = null;
            UInt32 cbSid = 0;
            StringBuilder referencedDomainName = new StringBuilder();
            UInt32 cchReferencedDomainName = (UInt32)referencedDomainName.Capacity;
            Win32Api.SID_NAME_USE sidUse;
            IntPtr stringSidPtr;

            // Obtain the size of the array in bytes and the required buffer size by making an invalid call.
            // The call will set the error at the same time.
            if (!Win32Api.LookupAccountName(null, name, sid, ref cbSid, referencedDomainName, ref cchReferencedDomainName, out sidUse))
            {

                // The first call passes a null SID buffer and zero sizes, so it is expected to
                // fail with ERROR_INSUFFICIENT_BUFFER after filling cbSid and
                // cchReferencedDomainName. Any other error is thrown.
                Int32 error = Marshal.GetLastWin32Error();
                if (error != (Int32)Win32Api.WindowsError.ERROR_INSUFFICIENT_BUFFER)
                {
                    throw new Win32Exception(error);
                }

                referencedDomainName = new StringBuilder((Int32)cchReferencedDomainName);
                sid = new Byte[(Int32)cbSid];
                referencedDomainName.EnsureCapacity((Int32)cchReferencedDomainName);

                // Retry the same call with the new, increased size.
                if (!Win32Api.LookupAccountName(null, name, sid, ref cbSid, referencedDomainName, ref cchReferencedDomainName, out sidUse))
                {
                    error = Marshal.GetLastWin32Error();
                    throw new Win32Exception(error);
                }
            }

            // Convert the obtained SID to the string format.
            if (!Win32Api.ConvertSidToStringSid(sid, out stringSidPtr))
            {
                throw new Win32Exception(Marshal.GetLastWin32Error(), "Unable to convert SID to a string.");
            }

            // Convert string to SecurityIdentifier
            string sidString = Marshal.PtrToStringAuto(stringSidPtr);
            // The text is copied before LocalFree because ConvertSidToStringSid allocated it and
            // the pointer is invalid after the free.
            Win32Api.LocalFree(stringSidPtr);

            return new SecurityIdentifier(sidString);
        }

        /// <summary>
        /// Get the security identifier.
        /// </summary>
        /// <returns>The security identifier of the machine, or of its domain on a domain controller.</returns>
        public static SecurityIdentifier GetSecurityIdentifier()
        {
            var osVersionInfo = new Win32Api.OSVERSIONINFOEX();
            osVersionInfo.dwOSVersionInfoSize = (uint)Marshal.SizeOf(osVersionInfo);

            if (!Win32Api.GetVersionEx(ref osVersionInfo))
            {
                throw new Win32Exception(Marshal.GetLastWin32Error());
            }

            // On a domain controller the domain name is looked up instead of the machine name.
            if (osVersionInfo.wProductType == Win32Api.OSVERSIONINFOEX.ProductType.VER_NT_DOMAIN_CONTROLLER)
            {
                return GetSecurityIdentifier(Domain.GetComputerDomain().Name);
            }
            return GetSecurityIdentifier(Environment.MachineName);
        }

        /// <summary>
        /// Returns list of all MAC addresses
        /// </summary>
        /// <param name="includeDisabledAdapters"></param>
        /// <returns>List of MAC addresses, without ':'</returns>
        public static string[] GetNetworkAdapterMacAddresses(bool includeDisabledAdapters)
        {
            List<string> macAddresses = new List<string>();

            using (ManagementClass mgmtClass = new ManagementClass("Win32_NetworkAdapterConfiguration"))
            {
                foreach (ManagementObject managementObject in mgmtClass.GetInstances())
                {
                    try
                    {
                        // IPEnabled is compared by its text form, so only a value that prints as
                        // "True" counts. An adapter whose IPEnabled or MACAddress is missing
                        // throws here and is dropped by the catch below.
                        if (includeDisabledAdapters || managementObject["IPEnabled"].ToString() == "True")
                            macAddresses.Add(managementObject["MACAddress"].ToString().Trim().ToUpperInvariant());
                    }
                    catch (OutOfMemoryException)
                    {
                        // OutOfMemoryException is rethrown; any other failure only drops that one
                        // adapter.
                        throw;
                    }
                    catch
                    {
                        continue;
                    }
                }
                // Addresses are trimmed and upper-cased but not de-duplicated or otherwise
                // reformatted.
                return macAddresses.ToArray();
            }
        }

        /// <summary>
        /// Returns list of all MAC addresses
        /// </summary>
        /// <returns>List of MAC addresses, without ':'</returns>
        public static string[] GetNetworkAdapterMacAddresses()
        {
            return GetNetworkAdapterMacAddresses(false);
        }

        /// <summary>
        /// Reads the input as two-digit hex pairs and turns each pair into one character, for
        /// example "4142" becomes "AB". An odd final digit is parsed on its own, and any non-hex
        /// digit makes Int32.Parse throw.
        /// </summary>
        private static string Dehex(string str)
        {
            string hexStr = "";
            string val = "";
            for (int i = 0; i < str.Length; ++i)
            {
                // A pair is flushed at the start of each even index after the first, so the last
                // pair is still pending when the loop ends and is handled below.
                if (i > 0 && i % 2 == 0)
                {
                    int intVal = Int32.Parse(val, NumberStyles.HexNumber, CultureInfo.InvariantCulture);
                    hexStr += Convert.ToChar(intVal).ToString();
                    val = "";
                }
                val += str[i].ToString();
            }

            if (val.Length > 0)
            {
                int intVal = Int32.Parse(val, NumberStyles.HexNumber, CultureInfo.InvariantCulture);
                hexStr += Convert.ToChar(intVal).ToString();
            }

            return hexStr;
        }

        /// <summary>
        /// Swaps the two characters of every pair, for example "ABCD" becomes "BADC". An odd-length
        /// input throws IndexOutOfRangeException on the last pair.
        /// </summary>
        private static string BEW2LEW(string str)
        {
            string retStr = "";
            for (int i = 0; i < str.Length; i += 2)
            {
                retStr += string.Concat(str[i + 1], str[i]);
            }

            return retStr;
        }

        /// <summary>
        /// Returns list of all hard disk serial numbers
        /// </summary>
        /// <returns>List of serial numbers</returns>
        public static string[] GetHardDiskSerialNumbers()
        {
            List<string> serialNumbers = new List<string>();
            
            using (ManagementClass managementClass = new ManagementClass("Win32_PhysicalMedia"))
            {
                foreach (ManagementObject managementObject in managementClass.GetInstances())
                {
                    try
                    {
                        if (managementObject["SerialNumber"] != null)
                        {
                            string serialNumber = managementObject["SerialNumber"].ToString().Trim();
                            if (serialNumber.Length == 0)
                            {
                                Trace.WriteLine("Skip serial with length 0");
                                continue;
                            }

                            // A serial that is only the single character 31 is skipped just like
                            // an empty one.
                            if (serialNumber.Length == 1 && serialNumber[0] == (char)31)
                            {
                                Trace.WriteLine("Skip serial with single char (31)");
                                continue;
                            }

                            string deHexedSerial = null;
                            try
                            {
                                // Example: "34333231" dehexes to "4321", and swapping each pair
                                // gives "3412".
                                deHexedSerial = BEW2LEW(Dehex(serialNumber));
                            }
                            catch (OutOfMemoryException)
                            {
                                throw;
                            }
                            catch
                            {
                            }

                            // When either conversion throws, deHexedSerial stays null and the
                            // trimmed raw serial is stored instead, so a value like "X9Y8" is kept
                            // as read.
                            if (deHexedSerial == null)
                            {
                                serialNumbers.Add(serialNumber);
                            }
                            else
                            {
                                serialNumbers.Add(deHexedSerial);
                            }
                        }
                    }
                    catch (OutOfMemoryException)
                    {
                        throw;
                    }
                    catch
                    {
                        continue;
                    }
                }
                return serialNumbers.ToArray();
            }
        }

        /// <summary>
        /// Gets the serial number of the motherboard/mainboard/system/...
        /// </summary>
        /// <returns>Serial number without leading or trailing spaces.</returns>
        public static string GetMotherboardSerialNumber()
        {
            using (ManagementClass managementClass = new ManagementClass("Win32_BaseBoard"))
            {
                foreach (ManagementObject managementObject in managementClass.GetInstances())
                {
                    if (managementObject["SerialNumber"] != null)
                    {
                        // Returns the first board whose SerialNumber is not null, even if it is
                        // blank after trimming; string.Empty when no board reports one.
                        return managementObject["SerialNumber"].ToString().Trim();
                    }
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Replaces all descendant nodes permissions, including subdirectories and files.
        /// Propagation of ACEs to all descendant nodes in the file system or registry.
        /// </summary>
        /// <param name="directoryInfo">The service binary path.</param>
        /// <param name="accessRule">The access rule.</param>
        public static void ReplaceAllDescendantPermissions(DirectoryInfo directoryInfo, FileSystemAccessRule accessRule)
        {
            // The rule is added to each existing list and no entries are removed. Canonicalizing
            // first is needed because .NET refuses to modify an access list that is not in
            // canonical order.
            var directorySecurity = directoryInfo.GetAccessControl();
            CanonicalizeDacl(directorySecurity);
            directorySecurity.AddAccessRule(accessRule);
            directoryInfo.SetAccessControl(directorySecurity);

            // Files get the same treatment as the folder, then each subfolder recurses, so every
            // item below directoryInfo receives the rule, one recursion level per folder depth.
            foreach (FileInfo fileInfo in directoryInfo.GetFiles())
            {
                var fileSecurity = fileInfo.GetAccessControl();
                CanonicalizeDacl(fileSecurity);
                fileSecurity.AddAccessRule(accessRule);
                fileInfo.SetAccessControl(fileSecurity);
            }

            directoryInfo.GetDirectories().ToList().ForEach(d => ReplaceAllDescendantPermissions(d, accessRule));
        }

        /// <summary>
        /// Rewrites the discretionary list into the order Windows expects: explicit deny entries,
        /// then explicit allow entries, then inherited entries. A list that is already canonical is
        /// returned untouched.
        /// </summary>
        internal static void CanonicalizeDacl(NativeObjectSecurity objectSecurity)
        {
            if (objectSecurity == null)
                throw new ArgumentNullException("objectSecurity");
            if (objectSecurity.AreAccessRulesCanonical)
            {
                return;
            }
            
            var sd = new RawSecurityDescriptor(objectSecurity.GetSecurityDescriptorSddlForm(AccessControlSections.Access));
            var deniedAcesList = new List<CommonAce>();
            var deniedObjectAceList = new List<CommonAce>();
            var inheritedAceList = new List<CommonAce>();
            var allowedAceList = new List<CommonAce>();
            var allowedObjectAceList = new List<CommonAce>();
            
            foreach (CommonAce ace in sd.DiscretionaryAcl)
            {
                // Inherited entries are collected whatever their type, so they keep their relative
                // order and all end up after the explicit ones.
                if ((ace.AceFlags & AceFlags.Inherited) == AceFlags.Inherited)
                {
                    inheritedAceList.Add(ace);
                    continue;
                }
                switch (ace.AceType)
                {
                    case AceType.AccessAllowed:
                        allowedAceList.Add(ace);
                        break;
                    case AceType.AccessDenied:
                        deniedAcesList.Add(ace);
                        break;
                    case AceType.AccessAllowedObject:
                        allowedObjectAceList.Add(ace);
                        break;
                    case AceType.AccessDeniedObject:
                        deniedObjectAceList.Add(ace);
                        break;
                }
            }
            // The insert order below defines the result: denied, denied object, allowed, allowed
            // object, inherited.
            var aceIndex = 0;
            var newDacl = new RawAcl(sd.DiscretionaryAcl.Revision, sd.DiscretionaryAcl.Count);
            deniedAcesList.ForEach(x => newDacl.InsertAce(aceIndex++, x));
            deniedObjectAceList.ForEach(x => newDacl.InsertAce(aceIndex++, x));
            allowedAceList.ForEach(x => newDacl.InsertAce(aceIndex++, x));
            allowedObjectAceList.ForEach(x => newDacl.InsertAce(aceIndex++, x));
            inheritedAceList.ForEach(x => newDacl.InsertAce(aceIndex++, x));
            
            // Entries of any type not listed in the switch were never collected, so the counts
            // differ; the list is then left unchanged rather than written back with entries
            // missing.
            if (aceIndex != sd.DiscretionaryAcl.Count)
            {
                return;
            }
            sd.DiscretionaryAcl = newDacl;
            objectSecurity.SetSecurityDescriptorSddlForm(sd.GetSddlForm(AccessControlSections.Access));
        }
    }
}
