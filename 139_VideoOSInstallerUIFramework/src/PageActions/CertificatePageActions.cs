/*
 * Checks, when the certificate page is left in quiet mode, that the management server address
 * agrees with the server-to-server encryption settings, then rewrites that address to match. The
 * encryption flag and thumbprint are reduced to a three-state value: absent, off or on. Unless
 * this is a corporate install, a known state is compared with the URI scheme, and a mismatch stops
 * the install with an exception. A known state then picks the secure or plain management app
 * address, stores it in GlobalData, and derives an IDP address when none was given.
 */
using System;
using System.Collections.Generic;
using VideoOS.Installer.Common;
using VideoOS.Installer.Interfaces;

namespace VideoOS.Installer.UI.Framework.PageActions
{
    public class CertificatePageActions : PageSetupActionsBase
    {
        public override string PageName => "CertificateCommonPage";

        public override bool BeforeLeavePage(Dictionary<string, string> parameters)
        {
            if (parameters == null)
            {
                throw new ArgumentNullException(nameof(parameters));
            }

            var baseResult = base.BeforeLeavePage(parameters);

            // Interactive runs, or a base result of false, return unchanged without any of the
            // checks below.
            if (!baseResult || !parameters.GetValueAsBoolean("QUIET-MODE"))
            {
                return baseResult;
            }

            // Stays null when the encryption key is absent, which turns off both the scheme check
            // and the later URI correction.
            bool? serverToServerCert = null;
            if (parameters.ContainsKey("SERVERTOSERVERENABLEENCRYPTION"))
            {
                // Encryption counts as on only with a non-empty thumbprint, so enabling it without
                // a thumbprint yields false, not null.
                serverToServerCert = parameters.GetValueAsBoolean("SERVERTOSERVERENABLEENCRYPTION") &&
                                     parameters.TryGetValue("SERVERTOSERVERCERTIFICATETHUMBPRINT", out var st) &&
                                     !string.IsNullOrEmpty(st);
            }

            // ensure a valid use of Management Server URI
            if (!(parameters.ContainsKey("ISCORPORATEINSTALLER") &&
                  parameters["ISCORPORATEINSTALLER"] == "true"))
            {
                if (serverToServerCert.HasValue)
                {
                    if (parameters.ContainsKey("MANAGEMENTSERVERURI") &&
                        !string.IsNullOrEmpty(parameters["MANAGEMENTSERVERURI"]))
                    {
                        // Uri throws UriFormatException for a relative or malformed address, which
                        // also ends leaving the page.
                        var newMSUri = new Uri(parameters["MANAGEMENTSERVERURI"]);
                        if (!serverToServerCert.Value && newMSUri.Scheme == Uri.UriSchemeHttps)
                        {
                            throw new InvalidOperationException(
                                "The argument MANAGEMENTSERVERURI is set to 'https', but the 'Server To Server' encryption parameters have not been set accordingly.");
                        }

                        if (serverToServerCert.Value && newMSUri.Scheme == Uri.UriSchemeHttp)
                        {
                            throw new InvalidOperationException(
                                "The argument MANAGEMENTSERVERURI is set to 'http', but the 'Server To Server' encryption parameters have been set to enable encryption.");
                        }
                    }
                }
            }

            // Correct the Management Server URI if the variable encryption has changed.
            var newMsuriStr = serverToServerCert.HasValue
                ? serverToServerCert.Value
                    ? parameters.GetValueOrNull("MANAGEMENTAPPNAMESECURE")
                    : parameters.GetValueOrNull("MANAGEMENTAPPNAME")
                : null;
            // Null when encryption was never specified or the selected app name key yields null;
            // GlobalData is then left as it was.
            if (newMsuriStr != null)
            {
                GlobalData.SetValue(
                    "MANAGEMENTSERVERURI",
                    newMsuriStr,
                    "VideoOS.Installer.UI.Framework.PageActions.CertificatePageActions.BeforeLeavePage");

                // A supplied IDPADDRESS is kept; only an empty or missing one is derived.
                if (string.IsNullOrEmpty(parameters.GetValueOrNull("IDPADDRESS")))
                {
                    GlobalData.SetValue(
                        "IDPADDRESS",
                        new UriBuilder(new Uri(newMsuriStr)) { Path = "IDP" }.Uri.ToString(),
                        "VideoOS.Installer.UI.Framework.PageActions.CertificatePageActions.BeforeLeavePage");
                }
            }

            return baseResult;
        }
    }
}
