/*
 * Passes a credential holder name search filter to every registered workspace view model: one main
 * workspace and any number of detached windows. All state is read and changed under one lock. When
 * a filter arrives before any workspace is registered, the client is switched to the access
 * control workspace and the name is kept until Register is called for the main workspace. Register
 * clears that pending name whichever kind of window registers.
 */
using System.Collections.Generic;
using VideoOS.RemoteClient.AccessControl.ViewModel;

namespace VideoOS.RemoteClient.AccessControl.QuadaRo.WorkSpace
{
    internal class AccessEventFilterManager : IAccessEventFilterManagerInternal, IAccessEventFilterManager
    {
        /// <summary>
        /// Guards _detachedWorkspaces, _mainWorkspace and _initialCredentialHolderNameSet together.
        /// </summary>
        private readonly object _viewRefLock = new object();

        private readonly List<WorkspaceViewModel> _detachedWorkspaces = new List<WorkspaceViewModel>();
        
        private WorkspaceViewModel _mainWorkspace;

        /// <summary>
        /// Pending filter, set only while no workspace at all is registered.
        /// </summary>
        private string _initialCredentialHolderNameSet = string.Empty;

        public void SetEventListSearchFilter(string credentialHolderName)
        {
            lock (_viewRefLock)
            {
                //don't want to override selected tab, if everything opened://
                if ((_detachedWorkspaces.Count == 0) && (_mainWorkspace == null))
                {
                    //show access control workspace frist
                    var ws = Platform.ClientControl.Instance.GetWorkSpaceItems();
                    foreach (Platform.Item wsi in ws)
                    {
                        // The workspace is matched by plugin id; if none matches, the shown
                        // workspace stays as it was.
                        if (wsi.FQID.ObjectId == AccessControlManager.AccessControlWorkSpacePluginId)
                        {
                            Platform.ClientControl.Instance.ShownWorkSpace = wsi;
                            break;
                        }
                    }

                    _initialCredentialHolderNameSet = credentialHolderName;
                }

                // Null when only detached windows are registered, in which case only they receive
                // the filter.
                _mainWorkspace?.SetEventListSearchFilter(credentialHolderName);

                foreach (var detachedWorkspace in _detachedWorkspaces)
                {
                    detachedWorkspace.SetEventListSearchFilter(credentialHolderName);
                }
            }
        }

        public void Register(WorkspaceViewModel workspaceViewModel, bool isDetachedWindow)
        {
            lock (_viewRefLock)
            {
                if (isDetachedWindow)
                {
                    _detachedWorkspaces.Add(workspaceViewModel);
                }
                else
                {
                    _mainWorkspace = workspaceViewModel;

                    if (!string.IsNullOrEmpty(_initialCredentialHolderNameSet))
                    {
                        _mainWorkspace.SetEventListSearchFilter(_initialCredentialHolderNameSet);
                    }
                }

                // Also cleared on detached registration, so a detached window registering first
                // discards the pending filter before the main workspace can receive it.
                _initialCredentialHolderNameSet = string.Empty;
            }
        }

        public void Unregister(WorkspaceViewModel workspaceViewModel)
        {
            lock (_viewRefLock)
            {
                // Anything that is not the main workspace is removed from the detached list;
                // removing an unregistered instance has no effect.
                if (_mainWorkspace != null && _mainWorkspace.Equals(workspaceViewModel))
                {
                    _mainWorkspace = null;
                }
                else
                {
                    _detachedWorkspaces.Remove(workspaceViewModel);
                }
            }
        }
    }
}
