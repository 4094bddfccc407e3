/*
 * Workspace view model contract with tab items and the selected tab index, plus methods that
 * filter the event list by credential holder name or by cardholder id and name.
 */
using System.Collections.Generic;

namespace VideoOS.RemoteClient.AccessControl.ViewModel
{
    public interface IWorkspaceViewModel
    {
        List<object> TabItems { get; }
        int SelectedTabItemIndex { get; set; }
        void SetEventListSearchFilter(string credentialHolderName);
        void SetEventListSearchCardholderId(string cardholderId, string cardholderName);
    }
}
