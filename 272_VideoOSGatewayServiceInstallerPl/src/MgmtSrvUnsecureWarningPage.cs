/*
 * Wizard page subscription that warns when the installer targets a Management Server over plain
 * http. BeforeActivate decides whether the page shows, based on the wizard parameters. GetContent
 * builds the localized warning texts with the page rank, and CollectParameters contributes nothing
 * back.
 */
using System;
using System.Collections.Generic;

using VideoOS.GatewayService.Utilities;
using VideoOS.Installer.Interfaces.Content;

namespace VideoOS.GatewayService.InstallerPlugin
{
    public class MgmtSrvUnsecureWarningPage : IWizardCommonPageSubscription<WarningPageContent>
    {
        public Guid Id => new Guid("52934999-5985-4E17-807D-E6129E1C56FF");

        /// <summary>
        /// Rank that controls where this warning page appears among the wizard pages.
        /// The page only shows on a fresh install with the Management Server in unsecure mode.
        /// </summary>
        private readonly int _rank = 301;

        public bool BeforeActivate(Dictionary<string, string> parameters)
        {
            if (parameters != null)
            {
                if ((parameters.ContainsKey("IS_UPGRADE") && parameters["IS_UPGRADE"].Equals("true", StringComparison.OrdinalIgnoreCase)) ||
                    (parameters.ContainsKey("TRECK_ID") && parameters["TRECK_ID"].Equals("modify", StringComparison.OrdinalIgnoreCase)))
                {
                    return false;
                }

                if (parameters.ContainsKey("MANAGEMENTSERVERURI"))
                {
                    var managementServerUri = parameters["MANAGEMENTSERVERURI"];
                    if (!string.IsNullOrEmpty(managementServerUri))
                    {
                        return managementServerUri.StartsWith("http://", StringComparison.Ordinal);
                    }
                }
            }
            return false;
        }

        public Dictionary<string, string> CollectParameters(WarningPageContent content)
        {
            // Null means the page adds no parameters.
            return null;
        }

        public WarningPageContent GetContent()
        {
            // Every text comes from the localized resource; only the rank comes from _rank.
            var locRes = new GatewayServiceLocalizedResource();
            var Details = new ContentLinkText(locRes.MgmtSrvUnsecureWarningDetails);
            var whatToDoTextBody = new ContentLinkText(locRes.MgmtSrvUnsecureWarningSubsection);

            return new WarningPageContent(
                locRes.Warning,
                Details,
                locRes.WhatTodo,
                whatToDoTextBody,
                _rank);
        }
    }
}
