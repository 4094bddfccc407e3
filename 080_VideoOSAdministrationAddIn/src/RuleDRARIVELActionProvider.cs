/*
 * Reads the DRARIVEL actions defined on the management server and turns each into an
 * ActionDRARIVELParameters entry. The display texts come from the formatting helper when it
 * returns info for the action, and from the action itself otherwise.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Extensions.Logging;
using VideoOS.Administration.Client;
using VideoOS.Common.Integration.Rule;
using VideoOS.Management.Common;
using VideoOS.Management.VmoClient;

namespace VideoOS.Administration.AddIn
{
    public class RuleDRARIVELActionProvider : IRuleDRARIVELActionProvider
    {
        /// <summary>
        /// Find all DRARIVELActions defined in the VMS
        /// </summary>
        /// <returns>list of matching VmoItems</returns>
        public IEnumerable<ActionDRARIVELParameters> FindActionDRARIVELParameters()
        {
            List<ActionDRARIVELParameters> apm = new List<ActionDRARIVELParameters>();
            // If a VmoException is thrown, it is logged and the entries gathered before it are
            // still returned, so callers may get a partial or empty list.
            try
            {
                foreach(DRARIVELAction action in StaticApp.App.VmoClient.ManagementServer.DRARIVELActions)
                {
                    DRARIVELActionInfo mai = DRARIVELItemFormatHelper.FormatDRARIVELAction(action.Id, action.DefiningPluginId);
                    // When DRARIVELKinds2 is null, the second filter sequence is passed as null,
                    // not empty. Both Select calls are deferred, so filters are built only when
                    // enumerated.
                    ActionDRARIVELParameters aParam = new ActionDRARIVELParameters(action.Id, action.Name,
                        mai != null ? mai.SelectionText : action.SelectionText, mai != null ? mai.DescriptionText : action.DescriptionText,
                        action.DRARIVELKinds.DRARIVELKindList.Select(mk => new DRARIVELFilter(mk.Kind, mk.SubFilters)), mai != null ? mai.PickerDefaultText : action.PickerDefaultText, 
                        action.DRARIVELKinds2?.DRARIVELKindList.Select(mk => new DRARIVELFilter(mk.Kind, mk.SubFilters)), mai != null ? mai.PickerDefaultText2 : action.PickerDefaultText2);
                    apm.Add(aParam);
                }
            }
            catch (VmoException vex)
            {
                App.Logger.LogError($"Error getting DRARIVEL actions: {vex.ToString()}");
            }
            return apm;
        }
    }
}
