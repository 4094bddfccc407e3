/*
 * Disposable create, read, update and delete contract for DRARIVELAction records addressed by
 * string ids. Create returns a string. Create and update share one field list whose second picker
 * text and second kinds string are optional and default to null, so callers that set only one pair
 * can omit them.
 */
using System;

namespace VideoOS.Management.Server
{
    public interface IMIPActionComponent : IDisposable
    {
        string CreateDRARIVELAction(string id, string name, string definingPluginId, string definingPluginName, string selectionText, string descriptionText, string pickerText, string drarivelKinds, string pickerText2 = null, string drarivelKinds2 = null);

        DRARIVELAction QueryDRARIVELAction(string id);

        DRARIVELAction[] QueryDRARIVELActions();

        DRARIVELAction[] QueryDRARIVELActionsByIds(string[] drarivelActionIds);

        void UpdateDRARIVELAction(string id, String name, string definingPluginId, string definingPluginName, string selectionText, string descriptionText, string pickerText, string drarivelKinds, string pickerText2 = null, string drarivelKinds2 = null);

        void DeleteDRARIVELAction(string drarivelActionId);
    }
}
