/*
 * Defines the message IDs and payload used to register a SmartDesk client instance through
 * platform messages, plus the age rules that decide when a registration must be refreshed or
 * dropped. sendRequestResponse posts a fresh, unregistered record for the current process, user
 * and local IPv4 address, and sendLicenseResponse posts a given record unchanged under the
 * response ID. UpdateRequired and RemoveRequired compare a record's RegDate with the current local
 * time, using 30 and 40 seconds.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using VideoOS.Platform;
using VideoOS.Platform.Messaging;

namespace SELRANO.SmartDesk.Alarm.Util
{
    public class SmartDeskMessaging
    {
        public static string RegistrationMessage = "ER.SmartAlarmDesk.Registration";
        public static string RegistrationRequestMessage = "ER.SmartAlarmDesk.RegistrationBroadcast";
        public static string RegistrationResponseMessage = "ER.SmartAlarmDesk.RegistrationResponse";

        /// <summary>
        /// Payload carried in Message.Data by both send methods; it is marked Serializable.
        /// </summary>
        [Serializable]
        public class RegistrationData
        {
            private int _ProcessId;
            private string _User;
            private string _IPAddress;
            private DateTime _RegDate;
            private bool _IsRegistred;
            private string _Reason;
            public int ProcessId { get => _ProcessId; set => _ProcessId = value; }
            public string User { get => _User; set => _User = value; }
            public string IPAddress { get => _IPAddress; set => _IPAddress = value; }
            public DateTime RegDate { get => _RegDate; set => _RegDate = value; }
            public bool IsRegistred { get => _IsRegistred; set => _IsRegistred = value; }
            public string Reason { get => _Reason; set => _Reason = value; }
        }

        /// <summary>
        /// Returns null when no network is available or the host has no IPv4 address; otherwise
        /// returns the first IPv4 address that DNS lists for the local host name.
        /// </summary>
        public static IPAddress LocalIPAddress()
        {
            if (!NetworkInterface.GetIsNetworkAvailable())
            {
                return null;
            }

            return Dns.GetHostEntry(Dns.GetHostName()).AddressList.FirstOrDefault(ip => ip.AddressFamily == AddressFamily.InterNetwork);
        }

        public static void sendRequestResponse(string user)
        {
            Message message = new Message(RegistrationMessage);

            int currentProcessId = System.Diagnostics.Process.GetCurrentProcess().Id;

            // RegDate uses local time, matching the DateTime.Now comparisons below. IsRegistred
            // starts false, and IPAddress may be null.
            message.Data = new RegistrationData
            {
                User = user,
                ProcessId = currentProcessId,
                RegDate = System.DateTime.Now,
                IPAddress = LocalIPAddress()?.ToString(),
                IsRegistred = false,
            };

            EnvironmentManager.Instance.PostMessage(message);
        }

        public static void sendLicenseResponse(RegistrationData msgData)
        {
            Message message = new Message(RegistrationResponseMessage);

            message.Data = msgData;

            EnvironmentManager.Instance.PostMessage(message);
        }

        /// <summary>
        /// A refresh is needed for a missing or unregistered record, or when RegDate is more than
        /// 30 seconds old. For a record registered at 12:00:00, the answer is false at 12:00:30 and
        /// true at 12:00:31.
        /// </summary>
        public static bool UpdateRequired(RegistrationData licenseRegistrationData)
        {
            bool updatereq = true;
            if (licenseRegistrationData == null || !licenseRegistrationData.IsRegistred)
            {
                return true;
            }

            if (licenseRegistrationData != null && licenseRegistrationData.IsRegistred)
            {

                if (licenseRegistrationData.RegDate.AddSeconds(30).Ticks < DateTime.Now.Ticks)
                {
                    updatereq = true;
                }
                else
                {
                    updatereq = false;
                }

            }
            return updatereq;
        }

        /// <summary>
        /// Removal is due for a null record, or when RegDate is more than 40 seconds old whether or
        /// not the record is registered. A record 35 seconds old therefore needs an update but is
        /// not yet removed.
        /// </summary>
        public static bool RemoveRequired(RegistrationData licenseRegistrationData)
        {
            bool updatereq = true;

            if (licenseRegistrationData != null)
            {
                if (licenseRegistrationData.RegDate.AddSeconds(40).Ticks < DateTime.Now.Ticks)
                {
                    updatereq = true;
                }
                else
                {
                    updatereq = false;
                }
            }

            return updatereq;
        }
    }
}
