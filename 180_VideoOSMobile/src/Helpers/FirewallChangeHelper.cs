using System;
using NetFwTypeLib;

namespace VideoOS.Mobile.Helpers
{
    /// <summary>
    /// Inbound Windows Firewall rules for the service's TCP ports, one rule a port, named after the port so
    /// that closing needs only the port.
    /// </summary>
    public static class FirewallChangeHelper
    {
        private const int TcpProtocol = 6;

        public static string RuleName(int port) => "Mobile Server TCP " + port;

        /// <summary>
        /// Adds an allowing inbound rule for each port; false, with the error's text, where the firewall
        /// refuses or is not there.
        /// </summary>
        public static bool OpenFirewall(string serviceName, int[] ports, out string errorText)
        {
            errorText = null;
            try
            {
                var policy = CreatePolicy();
                foreach (var port in ports)
                {
                    var rule = (INetFwRule)Activator.CreateInstance(Type.GetTypeFromProgID("HNetCfg.FWRule", true));
                    rule.Name = RuleName(port);
                    rule.Action = NET_FW_ACTION_.NET_FW_ACTION_ALLOW;
                    rule.Direction = NET_FW_RULE_DIRECTION_.NET_FW_RULE_DIR_IN;
                    rule.Protocol = TcpProtocol;
                    rule.LocalPorts = port.ToString();
                    rule.Enabled = true;
                    policy.Rules.Remove(rule.Name);
                    policy.Rules.Add(rule);
                }
                return true;
            }
            catch (Exception ex)
            {
                errorText = serviceName + ": " + ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Removes the rules that OpenFirewall added for these ports.
        /// </summary>
        public static bool CloseFirewall(int[] ports, out string errorText)
        {
            errorText = null;
            try
            {
                var policy = CreatePolicy();
                foreach (var port in ports)
                {
                    policy.Rules.Remove(RuleName(port));
                }
                return true;
            }
            catch (Exception ex)
            {
                errorText = ex.Message;
                return false;
            }
        }

        private static INetFwPolicy2 CreatePolicy()
        {
            return (INetFwPolicy2)Activator.CreateInstance(Type.GetTypeFromProgID("HNetCfg.FwPolicy2", true));
        }
    }
}
