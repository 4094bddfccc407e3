/*
 * Coordinates matrix view items within a view. It keeps their window numbers unique and packed
 * from 1, rotates camera assignments through the windows, and tracks which subscribers listen on
 * the port configured on window 1. One shared instance, created on first use by GetMatrixManager,
 * holds the list of listen managers that ListenStart adds to and ListenStop removes from. The two
 * CheckMatrixConfiguration overloads renumber items after an edit or before a view change. Camera
 * activation and disconnect run later on the WPF dispatcher thread, and their errors are
 * swallowed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using VideoOS.RemoteClient.Application;
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Utilities.Validation;
namespace VideoOS.RemoteClient.Plugin.Matrix
{
    internal class MatrixManager
    {
        private static MatrixManager _matrixManager;
        /// <summary>
        /// Holds MatrixListenManager objects. PortActive looks one up by port, and ListenStop ends
        /// and drops a manager when its Remove returns false.
        /// </summary>
        private ArrayList _matrixListenManagers = new ArrayList();

        public static MatrixManager GetMatrixManager()
        {
            // Created lazily on the first call; later calls return the same instance along with
            // its listen managers.
            if (_matrixManager == null)
                _matrixManager = new MatrixManager();
            return _matrixManager;
        }

        /// <summary>
        /// Pre-check Matrix configuration when configuration is changed
        /// </summary>
        /// <param name="workroom"></param>
        /// <param name="viewItem"></param>
        internal void CheckMatrixConfiguration([NotNull] VideoOS.RemoteClient.Application.Controllers.Workroom.IWorkroom workroom, [CanBeNull] MatrixViewItem viewItem)
        {
            workroom.NullCheck();

            bool allViewsRollThrough = false;
            bool dup = false;

            View view = workroom.ViewSelector.SelectedView;
            if (view == null || viewItem == null)
                return;

            foreach (ViewItemBase vi in view.ViewItems)
            {
                if (vi is MatrixViewItem)
                {
                    MatrixViewItem mvi = vi as MatrixViewItem;
                    // A duplicate is any other item already holding the number just given to
                    // viewItem; viewItem itself is skipped by reference comparison.
                    if (mvi != viewItem && mvi.MatrixWindow == viewItem.MatrixWindow)
                    {
                        dup = true;
                    }

                    if (mvi.MatrixWindow == 1)
                    {
                        allViewsRollThrough = mvi.AllViewsRollThrough;
                    }
                }
            }

            if (dup)
            {
                // if duplicates, renumber
                Hashtable sorter = new Hashtable();
                int maxWindowNumber = 0;
                foreach (ViewItemBase vi in view.ViewItems)
                {
                    if (vi is MatrixViewItem)
                    {
                        MatrixViewItem mvi = vi as MatrixViewItem;
                        if (mvi != viewItem && mvi.MatrixWindow >= viewItem.MatrixWindow)
                        {
                            // When the displaced item was window 1, viewItem becomes window 1 and
                            // takes over that item's port, password and roll-through setting,
                            // since window 1 carries the connection settings.
                            if (mvi.MatrixWindow == 1)
                            {
                                viewItem.MatrixPort = mvi.MatrixPort;
                                viewItem.MatrixPassword = mvi.MatrixPassword;
                                viewItem.AllViewsRollThrough = mvi.AllViewsRollThrough;
                            }
                            mvi.MatrixWindow++;
                        }

                        // Hashtable.Add throws ArgumentException on a repeated key, so this relies
                        // on the numbers being distinct after the shift.
                        sorter.Add(mvi.MatrixWindow, mvi);
                        if (mvi.MatrixWindow > maxWindowNumber)
                            maxWindowNumber = mvi.MatrixWindow;
                    }
                }

                int zeroes = 0;
                // Missing numbers are counted as the loop passes them, and each present item moves
                // down by that count; sorter[i] yields null for an absent key. Items numbered 0
                // fall outside the 1..max range and keep 0.
                for (int i = 1; i <= maxWindowNumber; i++)
                {
                    MatrixViewItem mvi = (MatrixViewItem)sorter[i];
                    if (mvi == null)
                        zeroes++;
                    else
                        mvi.MatrixWindow -= zeroes;
                }
            }
        }

        /// <summary>
        /// Pre-check Matrix configuration before a view change
        /// </summary>
        /// <param name="workroom"></param>
        internal void CheckMatrixConfiguration([NotNull] VideoOS.RemoteClient.Application.Controllers.Workroom.IWorkroom workroom)
        {
            workroom.NullCheck();

            // Reads the globally selected view rather than the workroom's own view selector,
            // unlike the other overload.
            View view = workroom.WindowManager.ControllerManager.ApplicationController.GlobalViewSelection.SelectedView;
            if (view == null)
                return;

            Hashtable sorter = new Hashtable();
            int maxWindowNumber = 0;
            foreach (ViewItemBase vi in view.ViewItems)
            {
                if (vi is MatrixViewItem)
                {
                    MatrixViewItem mvi = vi as MatrixViewItem;
                    // Unset (0) or repeated numbers get one past the largest number in this
                    // view. Example: 2, 5, 5 become 2, 5, 6, then 1, 2, 3 after the gap pass.
                    if (mvi.MatrixWindow == 0 || sorter.ContainsKey(mvi.MatrixWindow))
                    {
                        mvi.MatrixWindow = NextUnusedWindowInView(view);
                    }

                    sorter.Add(mvi.MatrixWindow, mvi); // just in case of gap in window numbers

                    if (mvi.MatrixWindow > maxWindowNumber)
                        maxWindowNumber = mvi.MatrixWindow;
                }
            }

            // Closes gaps the same way as the other overload, so numbers run from 1 to n in their
            // previous order.
            int zeroes = 0;
            for (int i = 1; i <= maxWindowNumber; i++)
            {
                MatrixViewItem mvi = (MatrixViewItem)sorter[i];
                if (mvi == null)
                    zeroes++;
                else
                    mvi.MatrixWindow -= zeroes;
            }
        }

        internal void ActivateCameras(List<Guid> cameraGuids, MatrixViewItem matrixViewItem)
        {
            // Queues the work on the UI thread and returns at once; the worker's result is
            // discarded.
            System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                ActivateCamerasGUIthread(cameraGuids, matrixViewItem);
            }));
        }

        private bool ActivateCamerasGUIthread(List<Guid> cameraGuids, MatrixViewItem matrixViewItem)
        {
            try
            {
                // Throws if the parent is not a View; that exception and any later one are caught
                // and ignored below.
                View view = (View)matrixViewItem.Parent;

                List<MatrixViewItem> matrixItems = new List<MatrixViewItem>();
                foreach (ViewItemBase vi in view.ViewItems)
                {
                    if (vi is MatrixViewItem)
                    {
                        matrixItems.Add((MatrixViewItem)vi);
                    }
                }

                // we have to remove Matrix window '1' because we need to change positions
                if (matrixItems.Any())
                {
                    // Highest window first, so window 1's camera ends up last in cams.
                    matrixItems = matrixItems.OrderByDescending(x => x.MatrixWindow).ToList();

                    List<Guid> cams = matrixItems.Select(x => x.CameraId).ToList();

                    // Each new camera, unless it is already shown in window 1, is appended and the
                    // highest window's camera is dropped, shifting the others along. Example:
                    // windows 3, 2, 1 showing X, Y, Z plus incoming W give Y, Z, W, so window 1
                    // shows W and X is gone. An empty list changes nothing.
                    foreach (var cameraGuid in cameraGuids)
                    {
                        if (!cameraGuid.Equals(cams.Last()))
                        {
                            cams.RemoveAt(0);
                            cams.Add(cameraGuid);
                        }
                    }

                    for (int i = 0; i < matrixItems.Count; i++)
                    {
                        // Writes only to items whose camera differs.
                        if (!matrixItems[i].CameraId.Equals(cams[i]))
                        {
                            matrixItems[i].CameraId = cams[i];
                        }
                    }
                }
            }
            catch (System.Exception)
            {
            }
            return true;
        }

        internal void DisconnectAll(MatrixViewItem matrixViewItem)
        {
            System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                DisconnectAllthread(matrixViewItem);
            }));
        }

        private bool DisconnectAllthread(MatrixViewItem matrixViewItem)
        {
            try
            {
                // Clears the camera on every matrix item in the same view; any error is swallowed,
                // and true is returned regardless.
                View view = matrixViewItem.Parent as View;

                foreach (ViewItemBase vi in view.ViewItems)
                {
                    if (vi is MatrixViewItem)
                    {
                        MatrixViewItem item = vi as MatrixViewItem;
                        item.CameraId = System.Guid.Empty;
                    }
                }
            }
            catch (System.Exception)
            {
            }
            return true;
        }

        /// <summary>
        /// Scans every item in the view, not only those already visited, so the result exceeds all
        /// current numbers and cannot collide with a sorter key. Returns 1 when no item has a
        /// number above 0.
        /// </summary>
        private static int NextUnusedWindowInView(View view)
        {
            int largest = 0;
            foreach (ViewItemBase vi in view.ViewItems)
            {
                MatrixViewItem mvi = vi as MatrixViewItem;
                if (mvi != null && mvi.MatrixWindow > largest)
                    largest = mvi.MatrixWindow;
            }
            return largest + 1;
        }

        /// <summary>
        /// Applies the same rule to the workroom's selected view: one past the largest window
        /// number, or 1 when the view has no matrix items.
        /// </summary>
        internal int NextUnusedWindow([NotNull] VideoOS.RemoteClient.Application.Controllers.Workroom.IWorkroom workroom)
        {
            workroom.NullCheck();

            int largest = 0;
            View view = workroom.ViewSelector.SelectedView;
            foreach (ViewItemBase vi in view.ViewItems)
            {
                if (vi is MatrixViewItem)
                {
                    MatrixViewItem mvi = vi as MatrixViewItem;
                    if (mvi.MatrixWindow > largest)
                        largest = mvi.MatrixWindow;
                }
            }
            return largest + 1;
        }

        /// <summary>
        /// Add subscriber when it becomes LIVE
        ///
        /// Called multiple times when no disconnect in between
        /// </summary>
        /// <param name="subscriberID"></param>
        /// <param name="workroom"></param>
        internal void ListenStart(Guid subscriberID, [NotNull] VideoOS.RemoteClient.Application.Controllers.Workroom.IWorkroom workroom)
        {
            workroom.NullCheck();

            View view = workroom.ViewSelector.SelectedView;
            foreach (ViewItemBase vi in view.ViewItems)
            {
                if (vi is MatrixViewItem)
                {
                    MatrixViewItem mvi = vi as MatrixViewItem;
                    // Only the window 1 item registers, using its port; other matrix items are
                    // ignored.
                    if (mvi.MatrixWindow == 1)
                    {
                        // Reuses the manager already on this port; otherwise a new manager is
                        // created for this subscriber and stored.
                        MatrixListenManager listenManager = PortActive(mvi.MatrixPort);
                        if (listenManager == null)
                        {
                            _matrixListenManagers.Add(new MatrixListenManager(workroom, subscriberID, mvi));
                        }
                        else
                        {
                            // The Contains check keeps repeated calls for the same subscriber from
                            // adding it twice.
                            if (!listenManager.Contains(subscriberID))
                            {
                                listenManager.Add(subscriberID, mvi);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Remove subscriber when it becomes IDLE
        /// </summary>
        /// <param name="subscriberID"></param>
        internal void ListenStop(Guid subscriberID, MatrixViewItem item)
        {
            bool finished = true;
            if (item.MatrixPort != 0)
            {
                // Each pass calls Remove on managers for the item's port. When Remove returns
                // false, listening ends, the manager is dropped, and the scan restarts because
                // indexes shifted. The loop stops once a full pass drops nothing or the list is
                // empty.
                while (finished && _matrixListenManagers.Count > 0)
                {
                    finished = false;
                    for (int i = 0; !finished && i < _matrixListenManagers.Count; i++)
                    {
                        MatrixListenManager listenManager = (MatrixListenManager)_matrixListenManagers[i];
                        if (item.MatrixPort == listenManager.Port)
                        {
                            if (!listenManager.Remove(subscriberID))
                            {
                                listenManager.ListenEnd();
                                _matrixListenManagers.RemoveAt(i);
                                finished = true;
                            }
                        }
                    }
                }
            }
        }

        internal void Disconnect(Guid subscriberID, MatrixViewItem item)
        {
            // Disconnecting is handled exactly as going idle.
            ListenStop(subscriberID, item);
        }

        internal void LiveStop(MatrixViewItem item)
        {
        }

        /// <summary>
        /// Linear search that returns the first manager on the port, or null when none listens
        /// there.
        /// </summary>
        private MatrixListenManager PortActive(int port)
        {
            for (int i = 0; i < _matrixListenManagers.Count; i++)
            {
                MatrixListenManager listenManager = (MatrixListenManager)_matrixListenManagers[i];
                if (port == listenManager.Port)
                    return listenManager;
            }
            return null;
        }

        /// <summary>
        /// Camera currently active in Matrix windows
        /// </summary>
        internal List<Guid> ActiveCameraList([NotNull] VideoOS.RemoteClient.Application.Controllers.Workroom.IWorkroom workroom)
        {
            workroom.NullCheck();

            // Collects non-empty camera ids in view order, keeping duplicates. Any exception
            // yields null instead of a list, so callers must handle both outcomes.
            try
            {
                View view = workroom.ViewSelector.SelectedView;
                List<Guid> ret = new List<Guid>();
                foreach (ViewItemBase vi in view.ViewItems)
                {
                    if (vi is MatrixViewItem)
                    {
                        MatrixViewItem mvi = vi as MatrixViewItem;
                        if (mvi.CameraId != Guid.Empty)
                        {
                            ret.Add(mvi.CameraId);
                        }
                    }
                }
                return ret;
            }
            catch (System.Exception)
            {
                return null;
            }
        }
    }
}
