/*
 * Exposes four strings from the Strings resource class as instance properties. Each one is read
 * again on every access rather than cached.
 */
using VideoOS.GatewayService.Utilities.Resources;

namespace VideoOS.GatewayService.Utilities
{
    public class GatewayServiceLocalizedResource
    {
        public string MgmtSrvUnsecureWarningDetails => Strings.MgmtSrv_unsecure_warning_details;

        public string Warning => Strings.Warning;

        public string WhatTodo => Strings.What_to_do;

        public string MgmtSrvUnsecureWarningSubsection => Strings.MgmtSrv_unsecure_warning_subsection;
    }
}
