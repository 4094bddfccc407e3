/*
 * Keeps a process-wide registry of view item add-ins keyed by their Id, and empties it whenever
 * the application controller reports a logout.
 */
using System;
using System.Collections.Generic;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;

namespace VideoOS.RemoteClient.Application.Data.ViewItemAddIn
{
    public class ViewItemAddInManager
    {
        /// <summary>
        /// Runs when the static Instance is initialized, so the application controller must already
        /// be reachable the first time this type is used.
        /// </summary>
        private ViewItemAddInManager()
        {
            Application.ControllerManager.ApplicationController.LoginStateChangedEvent += ApplicationController_LoginStateChangedEvent;
        }

        internal static ViewItemAddInManager Instance = new ViewItemAddInManager();

        private Dictionary<Guid, ViewItemAddInBase> _viewItemAddIns = new Dictionary<Guid, ViewItemAddInBase>();

        private void ApplicationController_LoginStateChangedEvent(object sender, LoginStateChangedEventArgs e)
        {
            // Every add-in is dropped on logout, so add-ins must be registered again after the
            // next login.
            if (e.LoggedIn == false)
                _viewItemAddIns.Clear();
        }

        public void AddViewItemAddIn(ViewItemAddInBase viewItemAddIn)
        {
            // The first registration for an Id wins, and later add-ins with the same Id are
            // ignored without error.
            if (_viewItemAddIns.ContainsKey(viewItemAddIn.Id) == false)
                _viewItemAddIns.Add(viewItemAddIn.Id, viewItemAddIn);
        }

        public ViewItemAddInBase GetViewItemAddIn(Guid id)
        {
            if (_viewItemAddIns.ContainsKey(id))
                return _viewItemAddIns[id];

            // An unknown Id yields null rather than throwing.
            return null;
        }
    }
}
