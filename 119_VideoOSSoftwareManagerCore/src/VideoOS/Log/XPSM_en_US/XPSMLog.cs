using System;
using System.CodeDom.Compiler;
using System.Collections;


namespace VideoOS.Log.XPSM_en_US
{
	[GeneratedCode("VelveVo.LogService.InterfaceGenerator", "1.0.0.0")]
	public class XPSMLog
	{
		private LogClient m_LogClient;
		public XPSMLog()
		{
			m_LogClient = new LogClient("en-US");
		}

		public XPSMLog(LogClient logClient)
		{
			m_LogClient = logClient;
		}

		public void SetServer(string server)
		{
			m_LogClient.SetServer(server);
		}

		public void SetServer(string server, string cacheID)
		{
			m_LogClient.SetServer(server, cacheID);
		}

		public void SetAuthentication(Authentication authentication)
		{
			m_LogClient.SetAuthentication(authentication);
		}

		public void SetCredentials(string username, string password)
		{
			m_LogClient.SetCredentials(username, password);
		}

		public void SetUserId(string userId)
		{
			m_LogClient.SetUserId(userId);
		}

		public void SetUserLocation(string userLocation)
		{
			m_LogClient.SetUserLocation(userLocation);
		}

		public void SetFileQueuePath(string path)
		{
			m_LogClient.SetFileQueuePath(path);
		}

		public void SetFileQueueFlushSize(int flushSize)
		{
			m_LogClient.SetFileQueueFlushSize(flushSize);
		}

		public void SetFileQueueFlushTimeout(int flushTimeoutInSeconds)
		{
			m_LogClient.SetFileQueueFlushTimeout(flushTimeoutInSeconds);
		}


		public bool UploadCultureFiles(string directory, bool recursive, bool forceupload)
		{
			return m_LogClient.UploadCultureFiles(directory, recursive, forceupload);
		}

		public bool UploadCultureFiles(string directory, bool recursive, bool forceupload, bool asynchronous)
		{
			return m_LogClient.UploadCultureFiles(directory, recursive, forceupload, asynchronous);
		}

		public bool UploadCultureFile(string file, bool forceupload)
		{
			return m_LogClient.UploadCultureFile(file, forceupload);
		}

		public bool UploadCultureFile(string file, bool forceupload, bool asynchronous)
		{
			return m_LogClient.UploadCultureFile(file, forceupload, asynchronous);
		}

		public void TrustCultureFiles()
		{
			m_LogClient.TrustCultureFiles();
		}

		public bool GetServerVersion(out int major, out int minor, out int revision)
		{
			return m_LogClient.GetServerVersion(out major, out minor, out revision);
		}

		public void UnspecifiedError(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, string errormsg)
		{
			var hashtable = new Hashtable();
			hashtable.Add("errormsg", errormsg);
            m_LogClient.LogWrite(token, "System", objId, objName, objLocationId, objLocationName, timestamp, "1.0", "XPSMLog", "", "", "System", "Error", Status.Failure, Severity.Error, "UnspecifiedError", "Unspecified error occurred: {errormsg}", "en-US", hashtable);
		}

		public void ApplicationStart(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp)
		{
			var hashtable = new Hashtable();
            m_LogClient.LogWrite(token, "System", objId, objName, objLocationId, objLocationName, timestamp, "1.0", "XPSMLog", "", "", "System", "Audit", Status.Success, Severity.Info, "ApplicationStart", "Application started.", "en-US", hashtable);
		}

		public void ApplicationClose(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp)
		{
			var hashtable = new Hashtable();
            m_LogClient.LogWrite(token, "System", objId, objName, objLocationId, objLocationName, timestamp, "1.0", "XPSMLog", "", "", "System", "Audit", Status.Success, Severity.Info, "ApplicationClose", "Application closed.", "en-US", hashtable);
		}

		public void LanguageChanged(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, string language)
		{
			var hashtable = new Hashtable();
			hashtable.Add("language", language);
            m_LogClient.LogWrite(token, "System", objId, objName, objLocationId, objLocationName, timestamp, "1.0", "XPSMLog", "", "", "System", "Audit", Status.Success, Severity.Info, "LanguageChanged", "Language changed to {language}.", "en-US", hashtable);
		}
		[GeneratedCode("VelveVo.LogService.InterfaceGenerator", "1.0.0.0")]
		public class TaskLog
		{
			private LogClient m_LogClient;
			public TaskLog()
			{
				m_LogClient = new LogClient("en-US");
			}

			public TaskLog(LogClient logClient)
			{
				m_LogClient = logClient;
			}

			public void SetServer(string server)
			{
				m_LogClient.SetServer(server);
			}

			public void SetServer(string server, string cacheID)
			{
				m_LogClient.SetServer(server, cacheID);
			}

			public void SetAuthentication(Authentication authentication)
			{
				m_LogClient.SetAuthentication(authentication);
			}

			public void SetCredentials(string username, string password)
			{
				m_LogClient.SetCredentials(username, password);
			}

			public void SetUserId(string userId)
			{
				m_LogClient.SetUserId(userId);
			}

			public void SetUserLocation(string userLocation)
			{
				m_LogClient.SetUserLocation(userLocation);
			}

			public void SetFileQueuePath(string path)
			{
				m_LogClient.SetFileQueuePath(path);
			}

			public void SetFileQueueFlushSize(int flushSize)
			{
				m_LogClient.SetFileQueueFlushSize(flushSize);
			}

			public void SetFileQueueFlushTimeout(int flushTimeoutInSeconds)
			{
				m_LogClient.SetFileQueueFlushTimeout(flushTimeoutInSeconds);
			}


			public bool UploadCultureFiles(string directory, bool recursive, bool forceupload)
			{
				return m_LogClient.UploadCultureFiles(directory, recursive, forceupload);
			}

			public bool UploadCultureFiles(string directory, bool recursive, bool forceupload, bool asynchronous)
			{
				return m_LogClient.UploadCultureFiles(directory, recursive, forceupload, asynchronous);
			}

			public bool UploadCultureFile(string file, bool forceupload)
			{
				return m_LogClient.UploadCultureFile(file, forceupload);
			}

			public bool UploadCultureFile(string file, bool forceupload, bool asynchronous)
			{
				return m_LogClient.UploadCultureFile(file, forceupload, asynchronous);
			}

			public void TrustCultureFiles()
			{
				m_LogClient.TrustCultureFiles();
			}

			public bool GetServerVersion(out int major, out int minor, out int revision)
			{
				return m_LogClient.GetServerVersion(out major, out minor, out revision);
			}

			public void TaskRun(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp)
			{
				var hashtable = new Hashtable();
                
                m_LogClient.LogWrite(token, "Task", objId, objName, objLocationId, objLocationName, timestamp, "1.0", "XPSMLog", "TaskLog", "", "Audit", "", Status.StatusQuo, Severity.Info, "TaskRun", "Task DoRun called.", "en-US", hashtable);
            }

			public void TaskPreRun(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp)
			{
				var hashtable = new Hashtable();
                
                m_LogClient.LogWrite(token, "Task", objId, objName, objLocationId, objLocationName, timestamp, "1.0", "XPSMLog", "TaskLog", "", "Audit", "", Status.StatusQuo, Severity.Info, "TaskPreRun", "Task PreRun called.", "en-US", hashtable);
            }

			public void TaskPostRun(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp)
			{
				var hashtable = new Hashtable();
                
                m_LogClient.LogWrite(token, "Task", objId, objName, objLocationId, objLocationName, timestamp, "1.0", "XPSMLog", "TaskLog", "", "Audit", "", Status.StatusQuo, Severity.Info, "TaskPostRun", "Task PostRun called.", "en-US", hashtable);
            }

			public void TaskEndedSucces(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp)
			{
				var hashtable = new Hashtable();
                
                m_LogClient.LogWrite(token, "Task", objId, objName, objLocationId, objLocationName, timestamp, "1.0", "XPSMLog", "TaskLog", "", "Audit", "", Status.Success, Severity.Info, "TaskEndedSucces", "Task ended successfully.", "en-US", hashtable);
            }

			public void TaskEndedFailure(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, string error, string stacktrace)
			{
				var hashtable = new Hashtable();
				hashtable.Add("error", error);
				hashtable.Add("stacktrace", stacktrace);
                m_LogClient.LogWrite(token, "Task", objId, objName, objLocationId, objLocationName, timestamp, "1.0", "XPSMLog", "TaskLog", "", "Audit", "", Status.Failure, Severity.Info, "TaskEndedFailure", "Task ended in failure - {error}, Stacktrace - {stacktrace}.", "en-US", hashtable);
			}

			public void TaskEndedTerminatedByUser(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp)
			{
				var hashtable = new Hashtable();
                
                m_LogClient.LogWrite(token, "Task", objId, objName, objLocationId, objLocationName, timestamp, "1.0", "XPSMLog", "TaskLog", "", "Audit", "", Status.Failure, Severity.Info, "TaskEndedTerminatedByUser", "Task terminated by user.", "en-US", hashtable);
            }

			public void TaskEndedWarning(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, string warning)
			{
				var hashtable = new Hashtable();
				hashtable.Add("warning", warning);
                m_LogClient.LogWrite(token, "Task", objId, objName, objLocationId, objLocationName, timestamp, "1.0", "XPSMLog", "TaskLog", "", "Audit", "", Status.Failure, Severity.Info, "TaskEndedWarning", "Task ended in warning - {warning}.", "en-US", hashtable);
			}

			public void TaskEndedUnknown(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp)
			{
				var hashtable = new Hashtable();
                
                m_LogClient.LogWrite(token, "Task", objId, objName, objLocationId, objLocationName, timestamp, "1.0", "XPSMLog", "TaskLog", "", "Audit", "", Status.Failure, Severity.Info, "TaskEndedUnknown", "Task ended in unknown state.", "en-US", hashtable);
            }

			public void WMIGetHostInfoTaskCreated(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, string hostInfo)
			{
				var hashtable = new Hashtable();
				hashtable.Add("hostInfo", hostInfo);
                m_LogClient.LogWrite(token, "Task", objId, objName, objLocationId, objLocationName, timestamp, "1.0", "XPSMLog", "TaskLog", "", "Audit", "", Status.StatusQuo, Severity.Info, "WMIGetHostInfoTaskCreated", "Task created. Host info - {hostInfo}.", "en-US", hashtable);
			}

			public void WMIGetInstalledPackagesTaskCreated(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, string hostInfo)
			{
				var hashtable = new Hashtable();
				hashtable.Add("hostInfo", hostInfo);
                m_LogClient.LogWrite(token, "Task", objId, objName, objLocationId, objLocationName, timestamp, "1.0", "XPSMLog", "TaskLog", "", "Audit", "", Status.StatusQuo, Severity.Info, "WMIGetInstalledPackagesTaskCreated", "Task created. Host info - {hostInfo}.", "en-US", hashtable);
			}

			public void WMIGetOSVersionTaskCreated(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, string hostInfo)
			{
				var hashtable = new Hashtable();
				hashtable.Add("hostInfo", hostInfo);
                m_LogClient.LogWrite(token, "Task", objId, objName, objLocationId, objLocationName, timestamp, "1.0", "XPSMLog", "TaskLog", "", "Audit", "", Status.StatusQuo, Severity.Info, "WMIGetOSVersionTaskCreated", "Task created. Host info - {hostInfo}.", "en-US", hashtable);
			}

			public void WMIGetProductInfoTaskCreated(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, string PackageDisplayName, string hostInfo)
			{
				var hashtable = new Hashtable();
				hashtable.Add("PackageDisplayName", PackageDisplayName);
				hashtable.Add("hostInfo", hostInfo);
                m_LogClient.LogWrite(token, "Task", objId, objName, objLocationId, objLocationName, timestamp, "1.0", "XPSMLog", "TaskLog", "", "Audit", "", Status.StatusQuo, Severity.Info, "WMIGetProductInfoTaskCreated", "Task created. Package - {PackageDisplayName}, host info - {hostInfo}.", "en-US", hashtable);
			}

			public void WMIHostTestTaskCreated(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, string hostInfo)
			{
				var hashtable = new Hashtable();
				hashtable.Add("hostInfo", hostInfo);
                m_LogClient.LogWrite(token, "Task", objId, objName, objLocationId, objLocationName, timestamp, "1.0", "XPSMLog", "TaskLog", "", "Audit", "", Status.StatusQuo, Severity.Info, "WMIHostTestTaskCreated", "Task created. Host info - {hostInfo}.", "en-US", hashtable);
			}

			public void WMIPingTaskCreated(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, string hostInfo)
			{
				var hashtable = new Hashtable();
				hashtable.Add("hostInfo", hostInfo);
                m_LogClient.LogWrite(token, "Task", objId, objName, objLocationId, objLocationName, timestamp, "1.0", "XPSMLog", "TaskLog", "", "Audit", "", Status.StatusQuo, Severity.Info, "WMIPingTaskCreated", "Task created. Host info - {hostInfo}.", "en-US", hashtable);
			}

			public void WMIProcessTaskCreated(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, string hostInfo, string command)
			{
				var hashtable = new Hashtable();
				hashtable.Add("hostInfo", hostInfo);
				hashtable.Add("command", command);
                m_LogClient.LogWrite(token, "Task", objId, objName, objLocationId, objLocationName, timestamp, "1.0", "XPSMLog", "TaskLog", "", "Audit", "", Status.StatusQuo, Severity.Info, "WMIProcessTaskCreated", "Task created. Host info - {hostInfo}, Command - {command}.", "en-US", hashtable);
			}

			public void WMIRebooterTaskCreated(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, string hostInfo)
			{
				var hashtable = new Hashtable();
				hashtable.Add("hostInfo", hostInfo);
                m_LogClient.LogWrite(token, "Task", objId, objName, objLocationId, objLocationName, timestamp, "1.0", "XPSMLog", "TaskLog", "", "Audit", "", Status.StatusQuo, Severity.Info, "WMIRebooterTaskCreated", "Task created. Host info - {hostInfo}.", "en-US", hashtable);
			}

			public void WMIDotNetCheckTaskCreated(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, string hostInfo)
			{
				var hashtable = new Hashtable();
				hashtable.Add("hostInfo", hostInfo);
                m_LogClient.LogWrite(token, "Task", objId, objName, objLocationId, objLocationName, timestamp, "1.0", "XPSMLog", "TaskLog", "", "Audit", "", Status.StatusQuo, Severity.Info, "WMIDotNetCheckTaskCreated", "Task created. Host info - {hostInfo}.", "en-US", hashtable);
			}

			public void Win32FileCopyDiscoveryTaskCreated(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, string hostInfo, string sourcePath, string destinationPath)
			{
				var hashtable = new Hashtable();
				hashtable.Add("hostInfo", hostInfo);
				hashtable.Add("sourcePath", sourcePath);
				hashtable.Add("destinationPath", destinationPath);
                m_LogClient.LogWrite(token, "Task", objId, objName, objLocationId, objLocationName, timestamp, "1.0", "XPSMLog", "TaskLog", "", "Audit", "", Status.StatusQuo, Severity.Info, "Win32FileCopyDiscoveryTaskCreated", "Task created. Host info - {hostInfo}, source path - {sourcePath}, destination path - {destinationPath}.", "en-US", hashtable);
			}

			public void Win32FileCopyTaskCreated(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, string hostInfo, string sourceFilePath, string destinationFilePath)
			{
				var hashtable = new Hashtable();
				hashtable.Add("hostInfo", hostInfo);
				hashtable.Add("sourceFilePath", sourceFilePath);
				hashtable.Add("destinationFilePath", destinationFilePath);
                m_LogClient.LogWrite(token, "Task", objId, objName, objLocationId, objLocationName, timestamp, "1.0", "XPSMLog", "TaskLog", "", "Audit", "", Status.StatusQuo, Severity.Info, "Win32FileCopyTaskCreated", "Task created. Host info - {hostInfo}, source file path - {sourceFilePath}, destination file path - {destinationFilePath}.", "en-US", hashtable);
			}

			public void Win32NetUseTaskCreated(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, string hostInfo, string shareName, string delete)
			{
				var hashtable = new Hashtable();
				hashtable.Add("hostInfo", hostInfo);
				hashtable.Add("shareName", shareName);
				hashtable.Add("delete", delete);
                m_LogClient.LogWrite(token, "Task", objId, objName, objLocationId, objLocationName, timestamp, "1.0", "XPSMLog", "TaskLog", "", "Audit", "", Status.StatusQuo, Severity.Info, "Win32NetUseTaskCreated", "Task created. Host info - {hostInfo}, share name - {shareName}, delete - {delete}.", "en-US", hashtable);
			}

			public void Win32FileWriteTaskCreated(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, string hostInfo, string content, string destinationFilePath)
			{
				var hashtable = new Hashtable();
				hashtable.Add("hostInfo", hostInfo);
				hashtable.Add("content", content);
				hashtable.Add("destinationFilePath", destinationFilePath);
                m_LogClient.LogWrite(token, "Task", objId, objName, objLocationId, objLocationName, timestamp, "1.0", "XPSMLog", "TaskLog", "", "Audit", "", Status.StatusQuo, Severity.Info, "Win32FileWriteTaskCreated", "Task created. Host info - {hostInfo}, content - {content}, destination file path - {destinationFilePath}.", "en-US", hashtable);
			}

			public void Win32FileReadInstallerExitCodeTaskCreated(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, string hostInfo, string remoteFilePath)
			{
				var hashtable = new Hashtable();
				hashtable.Add("hostInfo", hostInfo);
				hashtable.Add("remoteFilePath", remoteFilePath);
                m_LogClient.LogWrite(token, "Task", objId, objName, objLocationId, objLocationName, timestamp, "1.0", "XPSMLog", "TaskLog", "", "Audit", "", Status.StatusQuo, Severity.Info, "Win32FileReadInstallerExitCodeTaskCreated", "Task created. Host info - {hostInfo}, remote file path - {remoteFilePath}.", "en-US", hashtable);
			}

			public void Win32FileDeleteTaskCreated(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, string hostInfo, string filePath)
			{
				var hashtable = new Hashtable();
				hashtable.Add("hostInfo", hostInfo);
				hashtable.Add("filePath", filePath);
                m_LogClient.LogWrite(token, "Task", objId, objName, objLocationId, objLocationName, timestamp, "1.0", "XPSMLog", "TaskLog", "", "Audit", "", Status.StatusQuo, Severity.Info, "Win32FileDeleteTaskCreated", "Task created. Host info - {hostInfo}, file path - {filePath}.", "en-US", hashtable);
			}

			public void FileShareGetPackagesTaskCreated(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, string location, string repLocId)
			{
				var hashtable = new Hashtable();
				hashtable.Add("location", location);
				hashtable.Add("repLocId", repLocId);
                m_LogClient.LogWrite(token, "Task", objId, objName, objLocationId, objLocationName, timestamp, "1.0", "XPSMLog", "TaskLog", "", "Audit", "", Status.StatusQuo, Severity.Info, "FileShareGetPackagesTaskCreated", "Task created. Location - {location}, Repository location identifier - {repLocId}.", "en-US", hashtable);
			}

			public void Win32MakeDirTaskCreated(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, string hostInfo, string directoryPath)
			{
				var hashtable = new Hashtable();
				hashtable.Add("hostInfo", hostInfo);
				hashtable.Add("directoryPath", directoryPath);
                m_LogClient.LogWrite(token, "Task", objId, objName, objLocationId, objLocationName, timestamp, "1.0", "XPSMLog", "TaskLog", "", "Audit", "", Status.StatusQuo, Severity.Info, "Win32MakeDirTaskCreated", "Task created. Host info - {hostInfo}, directory path - {directoryPath}.", "en-US", hashtable);
			}

			public void FileSharePackageUploaderTaskCreated(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, string PackageDisplayName, string sourceHostInfo, string destinationHostInfo)
			{
				var hashtable = new Hashtable();
				hashtable.Add("PackageDisplayName", PackageDisplayName);
				hashtable.Add("sourceHostInfo", sourceHostInfo);
				hashtable.Add("destinationHostInfo", destinationHostInfo);
                m_LogClient.LogWrite(token, "Task", objId, objName, objLocationId, objLocationName, timestamp, "1.0", "XPSMLog", "TaskLog", "", "Audit", "", Status.StatusQuo, Severity.Info, "FileSharePackageUploaderTaskCreated", "Task created. Package - {PackageDisplayName}, Source host info - {sourceHostInfo}, Destination host info - {destinationHostInfo}.", "en-US", hashtable);
			}

			public void WMIPackageInstallerTaskCreated(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, string PackageDisplayName, string hostInfo, string localRepositoryLocation)
			{
				var hashtable = new Hashtable();
				hashtable.Add("PackageDisplayName", PackageDisplayName);
				hashtable.Add("hostInfo", hostInfo);
				hashtable.Add("localRepositoryLocation", localRepositoryLocation);
                m_LogClient.LogWrite(token, "Task", objId, objName, objLocationId, objLocationName, timestamp, "1.0", "XPSMLog", "TaskLog", "", "Audit", "", Status.StatusQuo, Severity.Info, "WMIPackageInstallerTaskCreated", "Task created. Package - {PackageDisplayName}, host info - {hostInfo}, local repository location - {localRepositoryLocation}.", "en-US", hashtable);
			}

			public void SvcWMIPackageInstallerTaskCreated(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, string PackageDisplayName, string hostInfo, string localRepositoryLocation)
			{
				var hashtable = new Hashtable();
				hashtable.Add("PackageDisplayName", PackageDisplayName);
				hashtable.Add("hostInfo", hostInfo);
				hashtable.Add("localRepositoryLocation", localRepositoryLocation);
                m_LogClient.LogWrite(token, "Task", objId, objName, objLocationId, objLocationName, timestamp, "1.0", "XPSMLog", "TaskLog", "", "Audit", "", Status.StatusQuo, Severity.Info, "SvcWMIPackageInstallerTaskCreated", "Task created. Package - {PackageDisplayName}, host info - {hostInfo}, local repository location - {localRepositoryLocation}.", "en-US", hashtable);
			}

			public void WMIPackageUnInstallerTaskCreated(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, string PackageDisplayName, string hostInfo, string localRepositoryLocation)
			{
				var hashtable = new Hashtable();
				hashtable.Add("PackageDisplayName", PackageDisplayName);
				hashtable.Add("hostInfo", hostInfo);
				hashtable.Add("localRepositoryLocation", localRepositoryLocation);
                m_LogClient.LogWrite(token, "Task", objId, objName, objLocationId, objLocationName, timestamp, "1.0", "XPSMLog", "TaskLog", "", "Audit", "", Status.StatusQuo, Severity.Info, "WMIPackageUnInstallerTaskCreated", "Task created. Package - {PackageDisplayName}, host info - {hostInfo}, local repository location - {localRepositoryLocation}.", "en-US", hashtable);
			}

			public void WMIStopServiceTaskCreated(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, string serviceName, string hostInfo)
			{
				var hashtable = new Hashtable();
				hashtable.Add("serviceName", serviceName);
				hashtable.Add("hostInfo", hostInfo);
                m_LogClient.LogWrite(token, "Task", objId, objName, objLocationId, objLocationName, timestamp, "1.0", "XPSMLog", "TaskLog", "", "Audit", "", Status.StatusQuo, Severity.Info, "WMIStopServiceTaskCreated", "Task created. Service name - {serviceName}, host info - {hostInfo}.", "en-US", hashtable);
			}

			public void WMIStartServiceTaskCreated(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, string serviceName, string hostInfo)
			{
				var hashtable = new Hashtable();
				hashtable.Add("serviceName", serviceName);
				hashtable.Add("hostInfo", hostInfo);
                m_LogClient.LogWrite(token, "Task", objId, objName, objLocationId, objLocationName, timestamp, "1.0", "XPSMLog", "TaskLog", "", "Audit", "", Status.StatusQuo, Severity.Info, "WMIStartServiceTaskCreated", "Task created. Service name - {serviceName}, host info - {hostInfo}.", "en-US", hashtable);
			}

			public void WMICreateServiceTaskCreated(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, string serviceName, string hostInfo)
			{
				var hashtable = new Hashtable();
				hashtable.Add("serviceName", serviceName);
				hashtable.Add("hostInfo", hostInfo);
                m_LogClient.LogWrite(token, "Task", objId, objName, objLocationId, objLocationName, timestamp, "1.0", "XPSMLog", "TaskLog", "", "Audit", "", Status.StatusQuo, Severity.Info, "WMICreateServiceTaskCreated", "Task created. Service name - {serviceName}, host info - {hostInfo}.", "en-US", hashtable);
			}

			public void WMIDeleteServiceTaskCreated(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, string serviceName, string hostInfo)
			{
				var hashtable = new Hashtable();
				hashtable.Add("serviceName", serviceName);
				hashtable.Add("hostInfo", hostInfo);
                m_LogClient.LogWrite(token, "Task", objId, objName, objLocationId, objLocationName, timestamp, "1.0", "XPSMLog", "TaskLog", "", "Audit", "", Status.StatusQuo, Severity.Info, "WMIDeleteServiceTaskCreated", "Task created. Service name - {serviceName}, host info - {hostInfo}.", "en-US", hashtable);
			}

			public void WMIWaitForServiceStatusTaskCreated(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, string serviceName, string hostInfo)
			{
				var hashtable = new Hashtable();
				hashtable.Add("serviceName", serviceName);
				hashtable.Add("hostInfo", hostInfo);
                m_LogClient.LogWrite(token, "Task", objId, objName, objLocationId, objLocationName, timestamp, "1.0", "XPSMLog", "TaskLog", "", "Audit", "", Status.StatusQuo, Severity.Info, "WMIWaitForServiceStatusTaskCreated", "Task created. Service name - {serviceName}, host info - {hostInfo}.", "en-US", hashtable);
			}

			public void WMIRestartServiceTaskCreated(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, string serviceName, string hostInfo)
			{
				var hashtable = new Hashtable();
				hashtable.Add("serviceName", serviceName);
				hashtable.Add("hostInfo", hostInfo);
                m_LogClient.LogWrite(token, "Task", objId, objName, objLocationId, objLocationName, timestamp, "1.0", "XPSMLog", "TaskLog", "", "Audit", "", Status.StatusQuo, Severity.Info, "WMIRestartServiceTaskCreated", "Task created. Service name - {serviceName}, host info - {hostInfo}.", "en-US", hashtable);
			}

			public void Win32FileExistsTaskCreated(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, string fileName, string hostInfo)
			{
				var hashtable = new Hashtable();
				hashtable.Add("fileName", fileName);
				hashtable.Add("hostInfo", hostInfo);
                m_LogClient.LogWrite(token, "Task", objId, objName, objLocationId, objLocationName, timestamp, "1.0", "XPSMLog", "TaskLog", "", "Audit", "", Status.StatusQuo, Severity.Info, "Win32FileExistsTaskCreated", "Task created. File name - {fileName}, host info - {hostInfo}.", "en-US", hashtable);
			}

			public void FileShareDeletePackageTaskCreated(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, string PackageDisplayName, string hostInfo, string repositoryLocation)
			{
				var hashtable = new Hashtable();
				hashtable.Add("PackageDisplayName", PackageDisplayName);
				hashtable.Add("hostInfo", hostInfo);
				hashtable.Add("repositoryLocation", repositoryLocation);
                m_LogClient.LogWrite(token, "Task", objId, objName, objLocationId, objLocationName, timestamp, "1.0", "XPSMLog", "TaskLog", "", "Audit", "", Status.StatusQuo, Severity.Info, "FileShareDeletePackageTaskCreated", "Task created. Package - {PackageDisplayName}, host info - {hostInfo}, repository location - {repositoryLocation}.", "en-US", hashtable);
			}

			public void FileShareGetPackagesTaskFailed(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, string location, string errormsg)
			{
				var hashtable = new Hashtable();
				hashtable.Add("location", location);
				hashtable.Add("errormsg", errormsg);
                m_LogClient.LogWrite(token, "Task", objId, objName, objLocationId, objLocationName, timestamp, "1.0", "XPSMLog", "TaskLog", "", "Alert", "", Status.Failure, Severity.Error, "FileShareGetPackagesTaskFailed", "FileShareGetPackagesTask from {location} failed: {errormsg}", "en-US", hashtable);
            }

			public void EnumParameterSetIndexFailed(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, string paramName, string value, string minValue, string maxValue)
			{
				var hashtable = new Hashtable();
				hashtable.Add("paramName", paramName);
				hashtable.Add("value", value);
				hashtable.Add("minValue", minValue);
				hashtable.Add("maxValue", maxValue);
                m_LogClient.LogWrite(token, "Package", objId, objName, objLocationId, objLocationName, timestamp, "1.0", "XPSMLog", "TaskLog", "", "Alert", "", Status.Failure, Severity.Error, "EnumParameterSetIndexFailed", "Index of enum parameter {paramName} could not be set to {value}. Legal values are between {minValue} and {maxValue}.", "en-US", hashtable);
			}

			public void ParsePackageFailed(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, string packageFile, string errormsg)
			{
				var hashtable = new Hashtable();
				hashtable.Add("packageFile", packageFile);
				hashtable.Add("errormsg", errormsg);
                m_LogClient.LogWrite(token, "Package", objId, objName, objLocationId, objLocationName, timestamp, "1.0", "XPSMLog", "TaskLog", "", "Alert", "", Status.Failure, Severity.Error, "ParsePackageFailed", "Failed to read package {packageFile}: {errormsg}", "en-US", hashtable);
			}

			public void ObserverException(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, string errormsg, string stacktrace)
			{
				var hashtable = new Hashtable();
				hashtable.Add("errormsg", errormsg);
				hashtable.Add("stacktrace", stacktrace);
                m_LogClient.LogWrite(token, "Observer", objId, objName, objLocationId, objLocationName, timestamp, "1.0", "XPSMLog", "TaskLog", "", "Alert", "", Status.Failure, Severity.Error, "ObserverException", "Observer threw exception: {errormsg}, Stacktrace: {stacktrace}", "en-US", hashtable);
			}

			public void ParsePackageFileMissing(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, string packageFile)
			{
				var hashtable = new Hashtable();
				hashtable.Add("packageFile", packageFile);
                m_LogClient.LogWrite(token, "Package", objId, objName, objLocationId, objLocationName, timestamp, "1.0", "XPSMLog", "TaskLog", "", "Alert", "", Status.Failure, Severity.Error, "ParsePackageFileMissing", "File required by package are missing {packageFile}.", "en-US", hashtable);
			}

			public void ProcessExitCodeMissing(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, string commandLine, string host)
			{
				var hashtable = new Hashtable();
				hashtable.Add("commandLine", commandLine);
				hashtable.Add("host", host);
                m_LogClient.LogWrite(token, "Task", objId, objName, objLocationId, objLocationName, timestamp, "1.0", "XPSMLog", "TaskLog", "", "Alert", "", Status.StatusQuo, Severity.Info, "ProcessExitCodeMissing", "Process ended with no exit code. Command: {commandLine}. Host: {host}.", "en-US", hashtable);
			}

			public void ProcessWatchedProcessEnded(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, string processName)
			{
				var hashtable = new Hashtable();
				hashtable.Add("processName", processName);
                m_LogClient.LogWrite(token, "Task", objId, objName, objLocationId, objLocationName, timestamp, "1.0", "XPSMLog", "TaskLog", "", "Alert", "", Status.StatusQuo, Severity.Info, "ProcessWatchedProcessEnded", "Watched Process ended: {processName}.", "en-US", hashtable);
			}

			public void FindUninstallStringNoProducts(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, string errorcode)
			{
				var hashtable = new Hashtable();
				hashtable.Add("errorcode", errorcode);
                m_LogClient.LogWrite(token, "Task", objId, objName, objLocationId, objLocationName, timestamp, "1.0", "XPSMLog", "TaskLog", "", "Alert", "", Status.StatusQuo, Severity.Error, "FindUninstallStringNoProducts", "FindUninstallString: Failed to get product keys from registry. Error code: {errorcode}.", "en-US", hashtable);
			}

			public void FindUninstallStringProductNotFound(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, string product)
			{
				var hashtable = new Hashtable();
				hashtable.Add("product", product);
                m_LogClient.LogWrite(token, "Task", objId, objName, objLocationId, objLocationName, timestamp, "1.0", "XPSMLog", "TaskLog", "", "Alert", "", Status.StatusQuo, Severity.Error, "FindUninstallStringProductNotFound", "FindUninstallString: Failed to find uninstall string for {product}.", "en-US", hashtable);
			}

			public void FindUninstallStringProductNoString(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, string product)
			{
				var hashtable = new Hashtable();
				hashtable.Add("product", product);
                m_LogClient.LogWrite(token, "Task", objId, objName, objLocationId, objLocationName, timestamp, "1.0", "XPSMLog", "TaskLog", "", "Alert", "", Status.StatusQuo, Severity.Error, "FindUninstallStringProductNoString", "FindUninstallString: {product} has no uninstall string in registry.", "en-US", hashtable);
			}

			public void RemovingFileAttributesFailed(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, string filename, string errormsg)
			{
				var hashtable = new Hashtable();
				hashtable.Add("filename", filename);
				hashtable.Add("errormsg", errormsg);
                m_LogClient.LogWrite(token, "Task", objId, objName, objLocationId, objLocationName, timestamp, "1.0", "XPSMLog", "TaskLog", "", "Alert", "", Status.StatusQuo, Severity.Error, "RemovingFileAttributesFailed", "Error removing file or directory attributes. Filename: {filename} with message: {errormsg}.", "en-US", hashtable);
			}
		}
	}
}
