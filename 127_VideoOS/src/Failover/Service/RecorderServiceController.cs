/*
 * Controls the recording server installed as a Windows service, through a ServiceController bound
 * to the service name from OemResources. The static Instance picks, once, between this class and
 * the process-based RecorderFileController according to UseFile. Start and stop refresh the cached
 * status first and issue Start or Stop only when the service is not already moving toward the
 * wanted state. The RecorderWatcher given on start is stored under _stateSync and returned by
 * GetWatcherForRunningService while the service reports Running. UpdateRecorderConfigFile is a
 * separate static helper that rewrites the recorder's XML configuration with a given recorder id
 * and this failover server's id and flags.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.ServiceProcess;
using System.Xml;
using VideoOS.Common.Integration.ServiceController;
using VideoOS.Diagnostics.Logging;
using VideoOS.Recorder;

namespace VideoOS.Failover.Service
{
    /// <summary>
    /// A recorder service controller.
    /// </summary>
    internal sealed class RecorderServiceController : IRecorderServiceController
    {
        /// <summary>
        /// Static logger used in each catch block before the exception is rethrown; this class
        /// never assigns it.
        /// </summary>
        internal static ILog Logger;
        RecorderWatcher _recorderWatcher;

        /// <summary>
        /// A single controller kept for the object's lifetime. Its Status is cached, so each check
        /// calls Refresh first.
        /// </summary>
        ServiceController _serviceController;


        object _stateSync = new object();

        /// <summary>
        /// Initializes a new instance of the <see cref="RecorderServiceController"/> class.
        /// </summary>
        public RecorderServiceController()
        {
            _serviceController = new ServiceController(
                VideoOS.Common.Integration.OemResources.Instance.Recorder.ServiceName);
        }

        /// <summary>
        /// Returns true only if the status seen after the start request is Running; a service still
        /// in StartPending gives false. Failures are logged and rethrown after the watcher is
        /// forgotten.
        /// </summary>
        public bool TryStartService(
            RecorderWatcher recorderWatcher)
        {
            lock (_stateSync)
            {
                _recorderWatcher = recorderWatcher;
                try
                {
                    _serviceController.Refresh();
                    if (_serviceController.Status != ServiceControllerStatus.StartPending &&
                        _serviceController.Status != ServiceControllerStatus.Running)
                    {
                        _serviceController.Start();
                    }
                }
                catch (Exception ex)
                {
                    // Need to return error to user
                    var message = (ex.InnerException != null) ? ex.InnerException.Message : ex.Message;
                    Logger.LogError("StartService, ex: {0}", message);
                    _recorderWatcher = null;
                    throw;
                }

                return _serviceController.Status == ServiceControllerStatus.Running;
            }
        }

        public bool TryStopService()
        {
            lock (_stateSync)
            {
                try
                {
                    _serviceController.Refresh();

                    // Stop is skipped when the service is already Stopped or StopPending, so a
                    // repeated stop request does not throw.
                    if (_serviceController.Status != ServiceControllerStatus.Stopped && _serviceController.Status != ServiceControllerStatus.StopPending)
                    {
                        try
                        {
                            _serviceController.Stop();
                        }
                        catch (Win32Exception ex)
                        {
                            // Rethrowing is necessary because the exception is in fact not an exception
                            // therefore we need to ignore it in a standard clause.
                            if (!ShouldIgnoreWin32Exception(ex))
                            {
                                throw;
                            }
                        }
                        catch (InvalidOperationException ex)
                        {
                            // Rethrow if we do not encounter the normal service shut-down message.
                            if (!ShouldIgnoreWin32Exception(ex.InnerException as Win32Exception))
                            {
                                throw;
                            }
                        }

                    }

                    // The watcher is cleared even if the service is still stopping.
                    _recorderWatcher = null;

                    // Stop only sends the request, so a service still in StopPending gives false
                    // here even though the stop is under way.
                    return _serviceController.Status == ServiceControllerStatus.Stopped;
                }
                catch (Exception ex)
                {
                    // Need to return error to user
                    Logger.LogError("StopService, ex: {0}", ex);
                    throw;
                }
            }

        }

        /// <summary>
        /// Returns true only for the two error codes meaning the service is not active or cannot
        /// accept the control. Null and every other code give false.
        /// </summary>
        static private bool ShouldIgnoreWin32Exception(Win32Exception exception)
        {
            if (exception == null)
                return false;

            if (exception.NativeErrorCode == WinErrors.ERROR_SERVICE_NOT_ACTIVE ||
                exception.NativeErrorCode == WinErrors.ERROR_SERVICE_CANNOT_ACCEPT_CTRL)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Does not take _stateSync, and only Running counts; StartPending gives false.
        /// </summary>
        public bool IsServiceRunning()
        {
            _serviceController.Refresh();
            return (_serviceController.Status == ServiceControllerStatus.Running);
        }

        public bool IsServiceStopped()
        {
            _serviceController.Refresh();
            return (_serviceController.Status == ServiceControllerStatus.Stopped);
        }

        public bool GetWatcherForRunningService(
            out RecorderWatcher activeRecorderWatcher)
        {
            // Unlike the file-based controller, this returns true while the service is Running
            // even when no watcher was stored.
            lock (_stateSync)
            {
                if (IsServiceRunning())
                {
                    activeRecorderWatcher = _recorderWatcher;
                    return true;
                }
            }

            activeRecorderWatcher = null;
            return false;
        }

        /// <summary>
        /// Expects /recorderconfig/recorder with an id child and /recorderconfig/failoverserver to
        /// exist, since those are not created. It overwrites id with the given guid. It also
        /// creates, when missing, and sets serviceid, failoverid, installedasfailoverserver and
        /// isHotStandby. A missing file raises FileNotFoundException.
        /// </summary>
        public static bool UpdateRecorderConfigFile(Guid guid, bool isHotStandby)
        {
            Logger.LogInfo("Updating Recording server GUID. Guid: {0}", guid);
            string path = RecorderConfig.Instance.Files.ConfigFilePath;

            if (!File.Exists(path))
            { throw new FileNotFoundException(); }

            var xmlDoc = new XmlDocument();
            xmlDoc.Load(path);
            var root = xmlDoc.DocumentElement;

            var recorderNode = root.SelectSingleNode("/recorderconfig/recorder");
            var recorderIDNode = recorderNode.SelectSingleNode("id");
            recorderIDNode.InnerText = guid.ToString();

            var recorderServiceIDNode = recorderNode.SelectSingleNode("serviceid");
            if (recorderServiceIDNode == null)
            {
                recorderServiceIDNode = xmlDoc.CreateElement("serviceid");
                recorderNode.AppendChild(recorderServiceIDNode);
            }

            // serviceid and failoverid below both receive this failover server's own Guid, not the
            // recorder guid passed in.
            recorderServiceIDNode.InnerText = FailoverConfig.Instance.Failover.Guid.ToString();

            var failoverServerNode = root.SelectSingleNode("/recorderconfig/failoverserver");
            var failoverIDNode = failoverServerNode.SelectSingleNode("failoverid");
            if (failoverIDNode == null)
            {
                failoverIDNode = xmlDoc.CreateElement("failoverid");
                failoverServerNode.AppendChild(failoverIDNode);
            }
            failoverIDNode.InnerText = FailoverConfig.Instance.Failover.Guid.ToString();

            var installedAsFailoverServerNode =
                failoverServerNode.SelectSingleNode("installedasfailoverserver");
            if (installedAsFailoverServerNode == null)
            {
                installedAsFailoverServerNode = xmlDoc.CreateElement("installedasfailoverserver");
                failoverServerNode.AppendChild(installedAsFailoverServerNode);
            }
            // bool.TrueString writes the text "True"; isHotStandby below writes "True" or "False"
            // the same way.
            installedAsFailoverServerNode.InnerText = bool.TrueString;

            var isHotStandbyServerNode =
                failoverServerNode.SelectSingleNode("isHotStandby");
            if (isHotStandbyServerNode == null)
            {
                isHotStandbyServerNode = xmlDoc.CreateElement("isHotStandby");
                failoverServerNode.AppendChild(isHotStandbyServerNode);
            }
            isHotStandbyServerNode.InnerText = isHotStandby.ToString();

            xmlDoc.Save(path);
            
            // Returns true on every path that completes; any failure surfaces as an exception
            // instead.
            return true;
        }

        /// <summary>
        /// Read only when Instance is first accessed, so it must be set before that; later changes
        /// have no effect.
        /// </summary>
        public static bool UseFile = false;
        /// <summary>
        /// Lazy uses its default thread-safe mode, so the factory runs once even if several threads
        /// read Instance together.
        /// </summary>
        static Lazy<IRecorderServiceController> _instance =
            new Lazy<IRecorderServiceController>(() =>
            {
                if (UseFile)
                    return new RecorderFileController();

                return new RecorderServiceController();
            });
        public static IRecorderServiceController Instance
        {
            get
            {
                return _instance.Value;
            }
        }

        /// <summary>
        /// Holds references to common Win32 Exception Codes.
        /// </summary>
        static class WinErrors
        {
            public const int ERROR_SERVICE_CANNOT_ACCEPT_CTRL = 1061;
            public const int ERROR_SERVICE_NOT_ACTIVE = 1062;
        }
    }
}
