/*
 * Runs a collector login or a project open on a background worker thread and reports the outcome
 * to an owner control through the Start, Connect, Cancel and Error events. Each constructor sets
 * up one mode: the first fills in the login callback and connection info, the second the
 * open-project callback and project info. The matching Open...Async method starts either
 * ConnectThread or OpenProjectThread. Those threads pass the events to the owner's UI thread with
 * Control.Invoke when the owner has a window handle. The volatile _isConnectingOrOpeningProject
 * flag is set when a run starts. OnConnect, OnCancel and OnError each clear it before raising
 * their event, so once one of them has cleared it, the others raise nothing. CancelConnection
 * reads the same flag to decide whether to mark a cancel.
 */
using System;
using System.IO;
using System.Threading;
using System.Globalization;
using System.Windows.Forms;
using System.Windows.Interop;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Drawing;

using VideoOS.Common;
using VideoOS.Common.UIThemes;
using ConnectionInfo = VideoOS.Common.Login.ConnectionInfo;

namespace VideoOS.UI.Common.Forms
{
    /// <summary>
    /// Manages the worker thread that connects to the collector.
    /// </summary>
    internal sealed class LoginWorker
    {
        #region Member variables

        /// <summary>
        /// Control whose thread receives the marshalled events and whose native handle owns the
        /// database-error window. While it has no handle, the thread methods raise no Connect or
        /// Error after the callback returns.
        /// </summary>
        private Control _owner;
        private LoginCallback _loginCallback;
        private OpenProjectResultDelegate _openProjectCallback;
        private ConnectionInfo _connectionInfo;
        private OpenProjectInfo _openProjectInfo;
        /// <summary>
        /// Set by CancelConnectionInternal and never cleared, so any later OpenProjectThread run on
        /// this instance reports Cancel right after Start.
        /// </summary>
        private bool _isCancelled;
        /// <summary>
        /// Volatile because the worker thread writes it while CancelConnection reads it on the
        /// caller's thread.
        /// </summary>
        private volatile bool _isConnectingOrOpeningProject;
        /// <summary>
        /// Set when an async run starts; OnConnect, OnCancel and OnError clear it under
        /// _workerThreadLock.
        /// </summary>
        private Thread _workerThread;
        private CultureInfo _uiCulture;
        private object _workerThreadLock = new object();
        private Exception _exception;
        /// <summary>
        /// Result of the last login callback; ConnectThread treats anything other than
        /// DialogLoginResult.Connect as a failure.
        /// </summary>
        private DialogLoginResult _dialogLoginResult;
        private OpenProjectResult _dialogOpenProjectResult;
        private IPreConfigureDialogHandler _preConfigureDialogHandler;
        /// <summary>
        /// Icon whose first frame becomes the database-error window's icon; only the project
        /// constructor sets it.
        /// </summary>
        private Icon _applicationIkon;
        #endregion
        #region Constructor

        /// <summary>
        /// Login mode: the open-project fields stay null, so this pairs with OpenConnectionAsync or
        /// OpenConnectionSync.
        /// </summary>
        internal LoginWorker(Control owner, LoginCallback loginCallback, ConnectionInfo connectionInfo, CultureInfo uiCulture, IPreConfigureDialogHandler preConfigureDialogHandler)
        {
            _owner = owner;
            _loginCallback = loginCallback;
            _openProjectCallback = null;
            _connectionInfo = connectionInfo;
            _uiCulture = uiCulture;
            _preConfigureDialogHandler = preConfigureDialogHandler;
        }

        /// <summary>
        /// Project mode: _connectionInfo stays null, so this pairs with OpenProjectAsync, and
        /// CancelConnectionInternal skips the connection info.
        /// </summary>
        internal LoginWorker(Control owner, OpenProjectResultDelegate openProjectCallback, OpenProjectInfo openProjectInfo, CultureInfo uiCulture, IPreConfigureDialogHandler preConfigureDialogHandler, Icon applicationIkon)
        {
            _owner = owner;
            _loginCallback = null;
            _openProjectCallback = openProjectCallback;
            _openProjectInfo = openProjectInfo;
            _connectionInfo = null;
            _uiCulture = uiCulture;
            _preConfigureDialogHandler = preConfigureDialogHandler;
            _applicationIkon = applicationIkon;
        }

        #endregion
        #region Event interface

        /// <summary>
        /// Start is raised on the owner's thread before the callback runs; Connect, Cancel and
        /// Error report how the run ended.
        /// </summary>
        internal event EventHandler<EventArgs> Start;
        internal event EventHandler<ConnectEventArgs> Connect;
        internal event EventHandler<EventArgs> Cancel;
        internal event EventHandler<ConnectionErrorEventArgs> Error;

        private void OnStart()
        {
            if (Start != null)
            {
                Start(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Runs on the owner's thread through Invoke; clearing the flag before raising Connect
        /// means a later cancel or error for the same run raises nothing.
        /// </summary>
        private void OnConnect()
        {
            lock (_workerThreadLock)
                _workerThread = null;

            if (_isConnectingOrOpeningProject && Connect != null)
            {
                _isConnectingOrOpeningProject = false;
                // DialogLoginResult is a plain outcome that carries no message, so Connect is
                // raised with empty arguments.
                Connect(this, new ConnectEventArgs());
            }
        }

        /// <summary>
        /// Converts the input ImageIcon to a BitmapFrame.<br/>
        /// The input ImageIcon is converted to a one of the input type directly from MemoryStream.
        /// </summary>
        public static BitmapFrame ExtractFrameFromIcon(System.Drawing.Icon inputImage, int frameIndex)
        {
            // The icon is written out and decoded back with WPF, so a WinForms Icon can serve as a
            // WPF window icon. BitmapCacheOption.OnLoad makes the decoder read the whole stream
            // while it is constructed, which is why the stream can be closed before the frame is
            // returned. A frameIndex past the last decoded frame throws from the Frames indexer.
            var ms = new MemoryStream();
            inputImage.Save(ms);
            ms.Position = 0;
            var decoder = new System.Windows.Media.Imaging.IconBitmapDecoder(ms, BitmapCreateOptions.None, BitmapCacheOption.OnLoad);
            var outputImage = decoder.Frames[frameIndex];
            ms.Close();
            return outputImage;
        }

        private void OnDatabaseErrors()
        {
            // Runs on the owner's thread. ShowDialog blocks that thread, and with it the worker
            // waiting in Invoke, until the user closes the window, so Connect or Error is raised
            // only afterwards.
            if (_dialogOpenProjectResult.DatabaseErrors.Count > 0)
            {
                OpenProjectErrorMsg errorWin = new OpenProjectErrorMsg(_dialogOpenProjectResult.DatabaseErrors);
                errorWin.Icon = ExtractFrameFromIcon(_applicationIkon, 0);

                if (_preConfigureDialogHandler != null)
                {
                    _preConfigureDialogHandler.PreConfigureDialog(errorWin);
                }
                // A WPF window cannot take a WinForms control as Owner, so the helper makes the
                // owner control's native handle its owner window.
                var interopHelper = new WindowInteropHelper(errorWin);
                interopHelper.Owner = _owner.Handle;
                errorWin.ShowDialog();
            }
        }

        /// <summary>
        /// Can run on the worker thread or, in a sync run, on the caller's thread. With an owner
        /// handle the event is marshalled through Invoke; otherwise it is raised on the current
        /// thread.
        /// </summary>
        private void OnCancel()
        {
            lock (_workerThreadLock)
                _workerThread = null;

            if (_isConnectingOrOpeningProject && Cancel != null)
            {
                _isConnectingOrOpeningProject = false;
                if (_owner.IsHandleCreated)
                {
                    _owner.Invoke(new MethodInvoker(RaiseCancelEvent));
                }
                else
                {
                    RaiseCancelEvent();
                }
            }
        }

        /// <summary>
        /// Same pattern as OnCancel. On the refused-login path it already runs on the owner's
        /// thread, where Invoke on the owner runs the delegate directly.
        /// </summary>
        private void OnError()
        {
            lock (_workerThreadLock)
                _workerThread = null;

            if (_isConnectingOrOpeningProject && Error != null)
            {
                _isConnectingOrOpeningProject = false;
                if (_owner.IsHandleCreated)
                {
                    _owner.Invoke(new MethodInvoker(RaiseErrorEvent));
                }
                else
                {
                    RaiseErrorEvent();
                }
            }
        }

        private void RaiseCancelEvent()
        {
            Cancel(this, EventArgs.Empty);
        }

        /// <summary>
        /// _exception is stored before OnError is called, so handlers receive either the thrown
        /// exception or the exception mapped from the result.
        /// </summary>
        private void RaiseErrorEvent()
        {
            Error(this, new ConnectionErrorEventArgs(_exception));
        }

        #endregion
        #region Connecting

        // This is a worker thread
        private void ConnectThread()
        {
            try
            {
                // Sets this thread's UI culture so that resource strings such as LoginError come
                // out in the caller's language. In OpenConnectionSync this also changes the
                // calling thread's culture.
                Thread.CurrentThread.CurrentUICulture = _uiCulture;
                _isConnectingOrOpeningProject = true;
                if (_owner.IsHandleCreated)
                {
                    _owner.Invoke(new MethodInvoker(OnStart));
                }
                // Cancel is checked only before and after the callback. A cancel requested while
                // the callback runs is seen here once it returns, unless the callback itself
                // watches IsCanceled.
                if (_connectionInfo.IsCanceled)
                {
                    OnCancel();
                    return;
                }
                _dialogLoginResult = _loginCallback.Invoke(_connectionInfo);
                if (_connectionInfo.IsCanceled)
                {
                    OnCancel();
                    return;
                }
                if (_owner.IsHandleCreated)
                {
                    if (_dialogLoginResult == DialogLoginResult.Connect)
                    {
                        _owner.Invoke(new MethodInvoker(OnConnect));
                    }
                    else
                    {
                        // A refused login is reported as a plain Exception with the sign-in
                        // failed message.
                        _exception = new Exception(Properties.Resources.LoginError);
                        _owner.Invoke(new MethodInvoker(OnError));
                    }
                }
            }
            catch (ThreadAbortException)
            {
                // An abort of this thread is reported as a cancel, not as an error.
                OnCancel();
            }
            catch (Exception e)
            {
                // Any other exception, including one rethrown by Invoke from a handler, is stored
                // and reported through OnError.
                _exception = e;
                OnError();
            }
        }

        private void OpenProjectThread()
        {
            try
            {
                Thread.CurrentThread.CurrentUICulture = _uiCulture;
                _isConnectingOrOpeningProject = true;
                if (_owner.IsHandleCreated)
                {
                    _owner.Invoke(new MethodInvoker(OnStart));
                }
                if (_isCancelled)
                {
                    OnCancel();
                    return;
                }
                _dialogOpenProjectResult = _openProjectCallback.Invoke(_openProjectInfo);
                if (_isCancelled)
                {
                    OnCancel();
                    return;
                }
                if (_owner.IsHandleCreated)
                {
                    // Database errors are shown even when the project opened successfully, and
                    // always before Connect or Error is raised.
                    if (_dialogOpenProjectResult.DatabaseErrors.Count > 0)
                    {
                        _owner.Invoke(new MethodInvoker(OnDatabaseErrors));
                    }
                    if (_dialogOpenProjectResult.Result == ResultTypes.Success)
                    {
                        _owner.Invoke(new MethodInvoker(OnConnect));
                    }
                    else
                    {
                        // Example: a Result of WrongProjectPassword gives
                        // ProjectPasswordWrongException; every other non-success result gives
                        // OpenProjectFailedException.
                        if (_dialogOpenProjectResult.Result == ResultTypes.WrongProjectPassword)
                        {
                            _exception = new ProjectPasswordWrongException();
                        }
                        else
                        {
                            _exception = new OpenProjectFailedException();
                        }
                        _owner.Invoke(new MethodInvoker(OnError));
                    }
                }
            }
            catch (ThreadAbortException)
            {
                OnCancel();
            }
            catch (Exception e)
            {
                _exception = e;
                OnError();
            }
        }

        private void CancelConnectionInternal()
        {
            // OpenProjectThread reads _isCancelled, while ConnectThread reads IsCanceled on the
            // connection info, which the login callback can also see.
            _isCancelled = true;
            if (_connectionInfo != null)
            {
                _connectionInfo.IsCanceled = true;
            }
        }

        /// <summary>
        /// Returns at once. The worker is a background thread, so it does not keep the process
        /// alive, and a failure to create or start it is stored and passed to OnError on the
        /// calling thread.
        /// </summary>
        internal void OpenConnectionAsync()
        {
            try
            {
                _workerThread = new Thread(new ThreadStart(ConnectThread));
                _workerThread.Name = "Login Thread";
                _workerThread.IsBackground = true;
                _workerThread.Start();
            }
            catch (Exception e)
            {
                _exception = e;
                OnError();
            }

        }

        /// <summary>
        /// Runs the whole login on the calling thread and returns only after the outcome has been
        /// handled.
        /// </summary>
        internal void OpenConnectionSync()
        {
            ConnectThread();
        }

        internal void OpenProjectAsync()
        {
            try
            {
                _workerThread = new Thread(new ThreadStart(OpenProjectThread));
                _workerThread.Name = "Open Project Thread";
                _workerThread.IsBackground = true;
                _workerThread.Start();
            }
            catch (Exception e)
            {
                _exception = e;
                OnError();
            }

        }

        /// <summary>
        /// Only marks the cancel and does not interrupt a running callback; Cancel is raised when
        /// the worker next checks the mark. The call does nothing while no run is in progress.
        /// </summary>
        internal void CancelConnection()
        {
            if (_isConnectingOrOpeningProject)
            {
                CancelConnectionInternal();
            }
        }

        #endregion
    }
}
