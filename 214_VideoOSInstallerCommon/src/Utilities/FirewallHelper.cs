/*
 * Adds and removes Windows Firewall rules through the firewall COM objects created from the
 * ProgIDs HNetCfg.FWRule and HNetCfg.FwPolicy2. Each create method fills in a new rule object and
 * adds it to the current policy's Rules collection; RemoveRule deletes by name. Every failure,
 * including the validation errors thrown inside the try blocks, leaves the method as a
 * FirewallException with the first exception as its inner exception.
 */
using System;
using System.Collections.Generic;
using NetFwTypeLib;

namespace VideoOS.Installer.Common.Utilities
{
    /// <summary>
    /// Helper class for firewall modification.
    /// </summary>
    public static class FirewallHelper
    {
        /// <summary>
        /// Create a new firewall rule.
        /// </summary>
        /// <param name="name">Rule name.</param>
        /// <param name="ports">Ports to allow.</param>
        public static void CreateRule(string name, int[] ports)
        {
            try
            {
                // Allows inbound TCP on the listed ports for any program, since no ApplicationName
                // is set; ports {80, 443} become LocalPorts "80,443".
                var inboundRule =
                    (INetFwRule) Activator.CreateInstance(Type.GetTypeFromProgID("HNetCfg.FWRule"));
                inboundRule.Action = NET_FW_ACTION_.NET_FW_ACTION_ALLOW;
                inboundRule.Direction = NET_FW_RULE_DIRECTION_.NET_FW_RULE_DIR_IN;
                inboundRule.Enabled = true;
                inboundRule.Name = name;
                inboundRule.Protocol = 6;//TCP
                inboundRule.LocalPorts = string.Join(",", ports);

                INetFwPolicy2 firewallPolicy =
                    (INetFwPolicy2) Activator.CreateInstance(Type.GetTypeFromProgID("HNetCfg.FwPolicy2"));
                // A new policy object is created per call; adding the rule to its Rules collection
                // is what puts it into the system firewall.
                firewallPolicy.Rules.Add(inboundRule);
            }
            catch (Exception ex)
            {
                throw new FirewallException("Error occurs during creating firewall rule.", ex);
            }
        }

        /// <summary>
        /// Create a new <see cref="NET_FW_RULE_DIRECTION_.NET_FW_RULE_DIR_IN"/> rule.
        /// </summary>
        /// <param name="path">Program path.</param>
        /// <param name="name">Rule name.</param>
        /// <param name="ports">Ports to allow.</param>
        /// <param name="allowAll">Whether to allow traffic on all ports.</param>
        /// <param name="protocol">Protocol that is used.</param>
        /// <param name="enabled">Whether rule is enabled.</param>
        public static void CreateInboundRule(string path, string name, int[] ports, bool allowAll = false, Protocol protocol = Protocol.Any, bool enabled = true)
        {
            try
            {
                // Validation throws inside the try, so the catch wraps it again: the caller sees
                // the generic message and finds "No ports specified." in InnerException; a null
                // ports array fails here too and is wrapped the same way.
                if (ports.Length == 0 && !allowAll)
                {
                    throw new FirewallException("No ports specified.");
                }

                // Cases: no ports without allowAll fails; ports with Protocol.Any fails; no ports
                // with allowAll and a specific protocol opens "*"; no ports with allowAll and
                // Protocol.Any sets no port at all.
                if (ports.Length != 0 && protocol == Protocol.Any)
                {
                    throw new FirewallException("Ports specified with Protocol.Any. This is not a valid configuration.");
                }
                var inboundRule =
                    (INetFwRule)Activator.CreateInstance(Type.GetTypeFromProgID("HNetCfg.FWRule"));
                inboundRule.Action = NET_FW_ACTION_.NET_FW_ACTION_ALLOW;
                inboundRule.Direction = NET_FW_RULE_DIRECTION_.NET_FW_RULE_DIR_IN;
                inboundRule.Name = name;
                // ApplicationName limits the rule to the program at path.
                inboundRule.ApplicationName = path;
                // The Protocol enum's numeric value is written as the protocol number, and it is
                // set before LocalPorts because the firewall rejects ports on a rule whose
                // protocol is any.
                inboundRule.Protocol = (int) protocol;
                if (protocol != Protocol.Any)
                {
                    inboundRule.LocalPorts = ports.Length > 0 ? string.Join(",", ports) : "*";
                }

                inboundRule.Enabled = enabled;

                INetFwPolicy2 firewallPolicy =
                    (INetFwPolicy2)Activator.CreateInstance(Type.GetTypeFromProgID("HNetCfg.FwPolicy2"));
                firewallPolicy.Rules.Add(inboundRule);
            }
            catch (Exception ex)
            {
                throw new FirewallException("Error occurred during creating inbound firewall rule.", ex);
            }
        }

        /// <summary>
        /// Create a new <see cref="NET_FW_RULE_DIRECTION_.NET_FW_RULE_DIR_OUT"/> rule.
        /// </summary>
        /// <param name="path">Program path.</param>
        /// <param name="name">Rule name.</param>
        /// <param name="ports">Ports to allow.</param>
        /// <param name="allowAll">Whether to allow traffic on all ports.</param>
        /// <param name="protocol">Protocol that is used.</param>
        /// <param name="enabled">Whether rule is enabled.</param>
        public static void CreateOutboundRule(string path, string name, int[] ports, bool allowAll = false, Protocol protocol = Protocol.Any, bool enabled = true)
        {
            // Same checks and case handling as CreateInboundRule, differing only in the OUT
            // direction and the wrapping message.
            try
            {
                if (ports.Length == 0 && !allowAll)
                {
                    throw new FirewallException("No ports specified.");
                }

                if (ports.Length != 0 && protocol == Protocol.Any)
                {
                    throw new FirewallException("Ports specified with Protocol.Any. This is not a valid configuration.");
                }

                var outboundRule =
                    (INetFwRule)Activator.CreateInstance(Type.GetTypeFromProgID("HNetCfg.FWRule"));
                outboundRule.Action = NET_FW_ACTION_.NET_FW_ACTION_ALLOW;
                outboundRule.Direction = NET_FW_RULE_DIRECTION_.NET_FW_RULE_DIR_OUT;
                outboundRule.Name = name;
                outboundRule.ApplicationName = path;
                outboundRule.Protocol = (int)protocol;
                if (protocol != Protocol.Any)
                {
                    outboundRule.LocalPorts = ports.Length > 0 ? string.Join(",", ports) : "*";
                }

                outboundRule.Enabled = enabled;

                INetFwPolicy2 firewallPolicy =
                    (INetFwPolicy2)Activator.CreateInstance(Type.GetTypeFromProgID("HNetCfg.FwPolicy2"));
                firewallPolicy.Rules.Add(outboundRule);
            }
            catch (Exception ex)
            {
                throw new FirewallException("Error occurred during creating outbound firewall rule.", ex);
            }
        }

        /// <summary>
        /// Remove the existing rule.
        /// </summary>
        /// <param name="name">Rule name.</param>
        public static void RemoveRule(string name)
        {
            try
            {
                INetFwPolicy2 firewallPolicy =
                    (INetFwPolicy2)Activator.CreateInstance(Type.GetTypeFromProgID("HNetCfg.FwPolicy2"));
                // Removes by rule name alone, without regard to direction or program, through a
                // fresh policy object.
                firewallPolicy.Rules.Remove(name);
            }
            catch (Exception ex)
            {
                throw new FirewallException("Error occurs during removing firewall rule.", ex);
            }
        }
    }
}
