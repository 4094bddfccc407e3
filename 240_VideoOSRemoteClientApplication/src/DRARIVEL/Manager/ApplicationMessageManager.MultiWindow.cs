/*
 * Dispatches multi-window command messages. The command string in MultiWindowCommandData picks a
 * branch, which either invokes an action by type with window, view or screen values as arguments,
 * or calls the multi-window controller or SetLink directly. Commands aimed at the main window use
 * the general window actions, while floating windows use the floating-window actions with their id
 * as a string. Only the two open commands return a value, a window FQID for the new window; every
 * other branch returns null. Missing required fields raise DRARIVELException, which goes back to
 * the sender.
 */
using System;
using VideoOS.Platform;
using VideoOS.Platform.Messaging;
using VideoOS.RemoteClient.Application.Actions;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Data.Configuration;

namespace VideoOS.RemoteClient.Application.DRARIVEL.Manager
{
    partial class ApplicationMessageManager
    {
        // Commands of MessageId.SmartClient.MultiWindowCommand: the windows of the main window
        // (an empty or Kind.Window id) and the floating windows, through their actions.
        private object MultiWindowCommandHandler(VideoOS.Platform.Messaging.Message message, FQID dest, FQID source)
        {
            // Stays null unless one of the two open branches completes.
            object result = null;

            // DRARIVELExceptions are rethrown to the sender as argument errors. Any other exception is
            // reported and the result stays null.
            try
            {
                // A message whose data is of another type, or a command string that no case names,
                // does nothing and returns null; strings are matched exactly, so case matters.
                if (message.Data is MultiWindowCommandData data)
                {
                    switch (data.MultiWindowCommand)
                    {
                        case "CloseAllWindows":
                            // Needs no window or view; the other fields of the data are ignored.
                            ActionsManager.Invoke(typeof(MultiWindowCloseAllWindowsAction));
                            break;

                        case "CloseSelectedWindow":
                            {
                                if (data.Window == null)
                                {
                                    throw new DRARIVELException("MultiWindowCommand.CloseSelectedWindow: Window must be filled");
                                }

                                // The window id reaches the action as its Guid string.
                                ActionsManager.Invoke(typeof(MultiWindowCloseWindowAction), data.Window.ObjectId.ToString());
                            }

                            break;

                        case "MaximizeWindow":
                            // IsMainWindow picks the general action; otherwise the floating window
                            // is named by its ObjectId string.
                            if (IsMainWindow(data))
                            {
                                ActionsManager.Invoke(typeof(MaximizeAction));
                            }
                            else
                            {
                                ActionsManager.Invoke(typeof(MultiWindowMaximizeFloatingWindowAction), data.Window.ObjectId.ToString());
                            }

                            break;

                        case "MinimizeWindow":
                            if (IsMainWindow(data))
                            {
                                ActionsManager.Invoke(typeof(MinimizeAction));
                            }
                            else
                            {
                                ActionsManager.Invoke(typeof(MultiWindowMinimizeFloatingWindowAction), data.Window.ObjectId.ToString());
                            }

                            break;

                        case "OpenFloatingWindow":
                            {
                                // Both the view to show and a window FQID are needed; the window
                                // FQID is also the template for the returned id.
                                if ((data.View == null) || (data.Window == null))
                                {
                                    throw new DRARIVELException("MultiWindowCommand.OpenFloatingWindow: View and Window must be filled");
                                }

                                // With no screen in the data, screen index 0 is passed.
                                int screen = 0;
                                if (data.Screen != null)
                                {
                                    // A screen id that does not parse falls back to screen 0.
                                    int.TryParse(data.Screen.ObjectIdString, out screen);
                                }

                                // The action gets the view id string, X and Y, Width and Height,
                                // the playback flag and the screen index, and its result is cast
                                // to the new window id string.
                                string newWin = (string)ActionsManager.Invoke(typeof(MultiWindowOpenFloatingWindowAction), data.View.ObjectId.ToString(),
                                    data.X, data.Y, data.Width, data.Height, data.PlaybackSupportedInFloatingWindow, screen);
                                FQID returnedWin = data.Window.Clone();
                                // If the action returns no id, the clone keeps the caller's
                                // original window id.
                                if (!string.IsNullOrEmpty(newWin))
                                {
                                    // A returned string that is not a Guid makes the Guid
                                    // constructor throw FormatException. That is not a
                                    // DRARIVELException, so the general catch reports it and the
                                    // result stays null.
                                    returnedWin.ObjectId = new Guid(newWin);
                                }

                                result = returnedWin;
                            }
                            break;

                        case "OpenFullScreenWindow":
                            {
                                // Unlike a floating window, a full-screen window needs a screen,
                                // and only the view id and screen index go to the action.
                                if ((data.View == null) || (data.Window == null) || (data.Screen == null))
                                {
                                    throw new DRARIVELException("MultiWindowCommand.OpenFullScreenWindow: View, Screen and Window must be filled");
                                }

                                int screen = 0;
                                // TryParse sets 0 when ObjectIdString is not an integer, so an id
                                // of "abc" opens on screen 0.
                                int.TryParse(data.Screen.ObjectIdString, out screen);
                                string newWin = (string)ActionsManager.Invoke(typeof(MultiWindowOpenFullScreenWindowAction), data.View.ObjectId.ToString(), screen);
                                FQID returnedWin = data.Window.Clone();
                                if (!string.IsNullOrEmpty(newWin))
                                {
                                    returnedWin.ObjectId = new Guid(newWin);
                                }

                                result = returnedWin;
                            }
                            break;

                        case "RestoreWindow":
                            // Same split as maximize: the main window goes through RestoreAction,
                            // any other window by its id.
                            if (IsMainWindow(data))
                            {
                                ActionsManager.Invoke(typeof(RestoreAction));
                            }
                            else
                            {
                                ActionsManager.Invoke(typeof(MultiWindowRestoreFloatingWindowAction), data.Window.ObjectId.ToString());
                            }

                            break;

                        case "SetViewInWindow":
                            {
                                if (data.View == null)
                                {
                                    throw new DRARIVELException("MultiWindowCommand.SetViewInWindow: View must be filled");
                                }

                                // For the main window, the view is looked up by id in the view
                                // group manager and selected at Application level without forcing;
                                // an unknown id is ignored without error.
                                if (IsMainWindow(data))
                                {
                                    var ac = _controllerManager.ApplicationController;
                                    View view = ac.Configuration.ViewGroupManager.GetView(data.View.ObjectId.ToString());
                                    if (view != null)
                                    {
                                        ac.GlobalViewSelection.SelectedViewSelector.SetSelectedView(view, false, SelectionSetterLevel.Application);
                                    }
                                }
                                else
                                {
                                    // A floating window gets both the window id and the view id as
                                    // strings.
                                    ActionsManager.Invoke(typeof(MultiWindowSetDisplayedViewAction), data.Window.ObjectId.ToString(), data.View.ObjectId.ToString());
                                }
                            }

                            break;

                        // Works also when the main window is active (which it is normally).
                        case "SetNextViewInWindow":
                            // Takes no arguments, so Window and View in the message are ignored.
                            ActionsManager.Invoke(typeof(NextViewAction));
                            break;

                        // Works also when the main window is active (which it is normally).
                        case "SetPreviousViewInWindow":
                            ActionsManager.Invoke(typeof(PreviousViewAction));
                            break;

                        case "SetWindowLocation":
                            {
                                if (data.Window == null)
                                {
                                    throw new DRARIVELException("MultiWindowCommand.SetWindowLocation: Window must be filled");
                                }

                                // Only X and Y are passed; Width and Height are ignored.
                                ActionsManager.Invoke(typeof(MultiWindowSetFloatingWindowLocationAction), data.Window.ObjectId.ToString(), data.X, data.Y);
                            }

                            break;

                        case "SetWindowSize":
                            {
                                if (data.Window == null)
                                {
                                    throw new DRARIVELException("MultiWindowCommand.SetWindowLocation: Window must be filled");
                                }

                                // Only Width and Height are passed; X and Y are ignored.
                                ActionsManager.Invoke(typeof(MultiWindowSetFloatingWindowSizeAction), data.Window.ObjectId.ToString(), data.Width, data.Height);
                            }

                            break;

                        case "SelectWindow":
                            // A missing window becomes Guid.Empty; the controller decides what
                            // that id selects.
                            _controllerManager.MultiWindowController.SelectWindow(data.Window != null ? data.Window.ObjectId : Guid.Empty);
                            break;

                        case "LinkWindow":
                            // An empty id is not rejected here. SetLink simply does nothing for
                            // ids that are not detached windows.
                            if ((data.Window == null) || (data.Window.ObjectId == Kind.Window))
                            {
                                throw new DRARIVELException("MultiWindowCommand.LinkWindow: Window must be filled with an id for a floating window");
                            }

                            // True links the window; the next branch passes false to unlink it.
                            SetLink(data.Window.ObjectId, true);
                            break;

                        case "UnlinkWindow":
                            if ((data.Window == null) || (data.Window.ObjectId == Kind.Window))
                            {
                                throw new DRARIVELException("MultiWindowCommand.UnlinkWindow: Window must be filled with an id for a floating window");
                            }

                            SetLink(data.Window.ObjectId, false);
                            break;
                    }
                }
            }
            catch (DRARIVELException)
            {
                // This catch comes first so these errors skip the general handler, and the bare
                // throw keeps the original stack trace.
                throw;
            }
            catch (Exception ex)
            {
                // Other failures, including those thrown by the actions, are reported under the
                // handler's name and not rethrown, so the caller gets the current result, usually
                // null.
                EnvironmentManager.Instance.ExceptionHandler("MultiWindowCommandHandler", ex);
            }

            return result;
        }
    }
}
