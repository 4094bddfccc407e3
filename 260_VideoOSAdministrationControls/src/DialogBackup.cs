/*
 * Runs a configuration backup from a progress dialog. Once the form is shown, a worker thread asks
 * the server to start the backup and follows its status responses, then copies the resulting
 * server files into one local file and records an audit entry. Init must be called before the
 * dialog is shown, since it stores the command channel and target path and hooks the Shown and
 * Abort events. Progress is split so the server-side phases fill 0–70 percent of the overall bar
 * and the file copy fills 70–100. Aborting interrupts the worker, waits for it, then tells the
 * server to stop.
 */
using System;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using VideoOS.Administration.Client;
using VideoOS.Administration.Controls.Properties;
using VideoOS.Common.Controls;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Communication;
using VideoOS.Vms.BackupRestore;

namespace VideoOS.Administration.Controls
{
 /// <summary>
 /// Progress dialog that backs up the server configuration to a local file.
 /// </summary>
 public class DialogBackup : ProgressDialog
 {
  /// <summary>
  /// Constructor.
  /// </summary>
  public DialogBackup()
  {
   // Hides the title-bar buttons, including Close.
   ControlBox = false;
   ShowInTaskbar = false;
  }

  #region Public methods

  public void Init(IServerCommandResponse serverCommandResponse, string destinationPath)
  {
   this.serverCommandResponse = serverCommandResponse;
   this.destinationPath = destinationPath;
   // These subscriptions are removed in UnsubscribeEvents, which only OnAbort calls.
   Abort += OnAbort;
   Shown += BackupDialog_Shown;
   Caption = Properties.Forms.DialogBackupCaption;
  }
  #endregion

  private void BackupDialog_Shown(object sender, EventArgs e)
  {
   // The culture is captured on the UI thread and reapplied in the worker, so localized strings
   // the worker reads match the dialog's language.
   workerUICulture = Thread.CurrentThread.CurrentUICulture;
   // Work starts only once the dialog is visible; the second argument sets the thread's maximum
   // stack size to 256*1024 = 262144 bytes.
   workerThread = new Thread(ProcessBackupWork,256*1024);
   workerThread.Name = "ProcessBackupWork";
   workerThread.Start();
  }

  private void ProcessBackupWork()
  {
   Thread.CurrentThread.CurrentUICulture = workerUICulture;
   try
   {
    bool finished = false;
    bool successState = true;
    string[] filesToHandle = null;

    BackupConfigCommand commandToSend = new BackupConfigCommand(BackupConfigAction.StartBackup);
    commandToSend.Token = BackupConfigCommand.TokenId;  // set the TokenId
    using (ResponseCollector responseCollector = new ResponseCollector(serverCommandResponse))
    {
     try
     {
      // A refused or failed send ends the worker right here, with both a failure and a failed
      // completion reported.
      responseCollector.SendCommand(commandToSend);
     }
     catch (UnauthorizedAccessException ex)
     {
      OnFailed(this, new FailedEventArgs(ex, ex.Message));
      OnCompleted(this, new CompletedEventArgs(Properties.Forms.DialogBackupSubTaskOnCompletedFailed,
                                               Properties.Forms.DialogBackupTotalOnCompletedFailed));

      return;
     }           // send the command
     catch (ServerCommunicationException ex)
     {
      OnFailed(this, new FailedEventArgs(ex, ex.Message));
      OnCompleted(this, new CompletedEventArgs(Properties.Forms.DialogBackupSubTaskOnCompletedFailed,
                                               Properties.Forms.DialogBackupTotalOnCompletedFailed));

      return;
     }

     while (!finished) // loop until finished or user abort
     {
      // While an abort is being requested, no responses are read and the loop polls every 10 ms;
      // once Aborting turns true the worker exits without reporting completion, leaving the
      // outcome to the abort path.
      if (StartAbort)
      {
       Thread.Sleep(10); // wait until the abort has been carried out
       if (Aborting)
        return;
       continue;
      }
      ResponseBase response = responseCollector.GetNextResponse(TimeSpan.FromMinutes(3));   //We have 3 minutes before the GetResponse() timeout.
      // Heartbeats only keep the wait going; a response matching none of the checks below, null
      // included, also just loops again.
      if (response is HeartBeatResponse)
       continue;
      BackupConfigStatusResponse backupActionResponse = response as BackupConfigStatusResponse;
      if (backupActionResponse != null)
      {
       BackupProgress(backupActionResponse);
       continue;
      }
      BackupConfigCompletedResponse backupActionCompletedResponse =
       response as BackupConfigCompletedResponse;
      if (backupActionCompletedResponse != null)
      {
       // If the server sends no file list, the later check treats the backup as failed.
       filesToHandle = backupActionCompletedResponse.FilesHandled;
       finished = true;                //active wait state end
       successState = true;
       // 70 marks the end of the server phases on the overall 0–100 scale; the file copy covers
       // the rest.
       OnSubtaskCompleted(this, new SubtaskCompletedEventArgs(70));
       break;
      }
      BackupConfigAbortedResponse backupActionAbortedResponse = response as BackupConfigAbortedResponse;
      if (backupActionAbortedResponse != null)
      {
       // A server-side abort reports no failure message, only the failed completion further down.
       finished = true;
       successState = false;
       break;
      }
      BackupConfigFailedResponse backupActionFailedResponse = response as BackupConfigFailedResponse;
      if (backupActionFailedResponse != null)
      {
       // No break here: setting finished ends the while loop at its next check with the same
       // effect.
       BackupError(backupActionFailedResponse);
       finished = true;
       successState = false;
      }
     }
    }
    // Both a successful completion and a file list are required; each Aborting check after this
    // returns silently because the abort path owns the outcome.
    if (successState && filesToHandle != null)
    {
     if (Aborting)
      return;
     if (StartMoveFiles(destinationPath, filesToHandle))
     {
      if (Aborting)
       return;
      try
      {
       DoAuditLog();
      }
      catch (ServerCommunicationException)
      {
       ; // the backup file is already written, so completion is still reported
      }
      if (Aborting)
       return;
      OnCompleted(this, new CompletedEventArgs(Properties.Forms.DialogBackupSubTaskOnCompletedSuccess,
                                               Properties.Forms.DialogBackupTotalOnCompletedSuccess));

      return;
     }
    }
    // Reached on a server abort, a server failure, a missing file list or a broken copy.
    if (Aborting)
     return;
    OnCompleted(this, new CompletedEventArgs(Properties.Forms.DialogBackupSubTaskOnCompletedFailed,
                                             Properties.Forms.DialogBackupTotalOnCompletedFailed));
   }
   catch (ThreadInterruptedException)
   {
    ;// Just terminate loop
   }
  }

  /// <summary>
  /// Maps server status onto the two bars: the subtask bar gets the raw value, and the overall bar
  /// gets the server phases scaled into 0–70.
  /// </summary>
  private void BackupProgress(BackupConfigStatusResponse backupConfigStatusResponse)
  {
   if (backupConfigStatusResponse != null)
   {
    int progreesMessageValue = backupConfigStatusResponse.CurrentActionProgress;

    // Status values other than the three below send no progress.
    switch (backupConfigStatusResponse.ActionStatus)
    {
     case BackupConfigActionStatus.Validating:
      {
       // _totalValue only rises and never exceeds 100, so a phase restarting at a low value does
       // not move the overall bar backwards; for example, 40 gives 40*7/10 = 28 overall.
       if(progreesMessageValue >_totalValue && progreesMessageValue<=100)
       {
        _totalValue = progreesMessageValue;
       }
       OnProgress(this, new ProgressEventArgs(progreesMessageValue, _totalValue*7/10, Properties.Forms.DialogBackupSubTaskValidating, true));
      }
      break;
     case BackupConfigActionStatus.CreatingBackup:
      {
       if (progreesMessageValue > _totalValue && progreesMessageValue <= 100)
       {
        _totalValue = progreesMessageValue;
       }
       OnProgress(this, new ProgressEventArgs(progreesMessageValue, _totalValue * 7 / 10, Properties.Forms.DialogBackupSubTaskGeneratingCorporateBackup, true));
      }
      break;
     case BackupConfigActionStatus.CompressingBackupFiles:
     {
      // Compression adds up to a fifth on top of the best validate/create value, capped at 100
      // before scaling; for example, _totalValue 80 and compression 50 give 80 + 10 = 90, shown as
      // 63 overall.
      int totalProgress = _totalValue + (progreesMessageValue *2/10);
      if(totalProgress >100)
       totalProgress = 100;
      OnProgress(this, new ProgressEventArgs(progreesMessageValue, totalProgress * 7 / 10, Properties.Forms.DialogBackupSubTaskCompressingBackup, true));
     }
      break;
    }
   }
  }

  /// <summary>
  /// Turns the server's error code into a localized message, with several codes sharing the generic
  /// unknown text; the server's exception is passed along with it.
  /// </summary>
  private void BackupError(BackupConfigFailedResponse backupConfigFailedResponse)
  {
   string failedText = string.Empty;
   switch (backupConfigFailedResponse.ErrorCode)
   {
    case BackupConfigError.SqlNetworkError: failedText = Properties.Forms.DialogBackupErrorSqlNetwork; break;
    case BackupConfigError.FileIOError: failedText = Properties.Forms.DialogBackupErrorFileIO; break;
    case BackupConfigError.SqlAuthenticationError: failedText = Properties.Forms.DialogBackupErrorSqlAuthentication; break;
    case BackupConfigError.SqlBackupError: failedText = Properties.Forms.DialogBackupErrorSqlError; break;
    case BackupConfigError.LowOnDiskSpace: failedText = Properties.Forms.DialogBackupErrorBackupLowOnDisk; break;
    case BackupConfigError.MissingBackupFolder: failedText = Properties.Forms.DialogBackupErrorBackupMissingBackupFolder; break;
    case BackupConfigError.MoveFilesFailed: failedText = Properties.Forms.DialogBackupErrorBackupUnknown; break;
    case BackupConfigError.NoBackupFilesWereMade: failedText = Properties.Forms.DialogBackupErrorBackupUnknown; break;
    case BackupConfigError.SqlServerRunningAsLocal: failedText = Properties.Forms.DialogBackupErrorSqlServerRunningAsLocal; break;
    case BackupConfigError.ExceptionOccurred: failedText = Properties.Forms.DialogBackupErrorBackupUnknown; break;
    case BackupConfigError.BackupAlreadyInactive: failedText = Properties.Forms.DialogBackupErrorBackupUnknown; break;
    case BackupConfigError.BackupAlreadyActive: failedText = Properties.Forms.BackupIsAlreadyActive; break;
    default: failedText = Properties.Forms.DialogBackupErrorBackupUnknown; break; // unknown values
   }
   OnFailed(this, new FailedEventArgs(backupConfigFailedResponse.ServerException, failedText));
  }

  /// <summary>
  /// Copy server configuration files into one client file
  /// </summary>
  /// <param name="clientFile">Client path and filename</param>
  /// <param name="serverFiles">Server files to copy to client</param>
  private bool StartMoveFiles(string clientFile, string[] serverFiles)
  {
   FileStream clientFileStream = null;
   // Set by an abort, an interrupt or an error; once set, the rest of the copy is skipped and the
   // partial local file is deleted below.
   bool breakThread = false;
   try
   {
    // Create/Open client files
    if (File.Exists(clientFile)) // File found?
    {
     // Deleting any existing file first means the result holds only this backup, with the chunks
     // of every server file appended in list order.
     File.Delete(clientFile);
    }
    clientFileStream = File.OpenWrite(clientFile);

    foreach (string serverFile in serverFiles)
    {
     // Empty names in the list are skipped rather than read.
     if (string.IsNullOrEmpty(serverFile))
      continue;

     string serverFileFullName = Path.Combine(BackupResources.BackupFolderToken, serverFile);
     long offset = 0;
     while (true) // loop all bytes in file
     {
      // The foreach never checks breakThread itself, so after a break each remaining file enters
      // this loop and leaves at once.
      if (breakThread)
       break;
      if (StartAbort)
      {
       Thread.Sleep(10);                                          // Thread sleep to minimize CPU usage  
       if (Aborting)                                              // User ask for terminate
       {
        breakThread = true;
        break;                                                     // loop all chucks in backup file
       }
       continue;
      }
      // Get file from server
      GetFileResult getFile = VideoOS.Administration.Client.StaticApp.App.ServerManager.ReadFile(serverFileFullName,
                                                                  offset /* start */,
                                                                  65536 /* size to read */);
      // Aborting is checked after the 65536-byte read and again after the write, so no further
      // step starts while an abort is under way.
      if (Aborting)                                              // User ask for terminate
      {
       breakThread = true;
       break;
      }
      // Write file to client
      clientFileStream.Write(getFile.Buffer, 0, getFile.Buffer.Length);
      if (Aborting)                                              // User ask for terminate
      {
       breakThread = true;
       break;
      }
      // offset advances by the bytes actually returned, so a short read resumes where it stopped.
      offset += getFile.Buffer.Length;
      int progressPosition = getFile.RelativePosition;
      // RelativePosition fills the last 30 percent; for example, 50 gives 70 + 50*3/10 = 85
      // overall.
      int totalValue = 70 + progressPosition*3/10; // last 30 % of total progress.
      OnProgress(this, new ProgressEventArgs(progressPosition, totalValue, Properties.Forms.DialogBackupSubTaskMoveFiles, true));

      // An empty buffer ends the current file; that final read has already written zero bytes and
      // reported progress above.
      if (getFile.Buffer.Length == 0)
      {
       break; // next file
      }
     }
    }
   }
   catch (ThreadInterruptedException)
    {
     // An interrupt from OnAbort surfaces here rather than in ProcessBackupWork, so the copy
     // counts as broken without a failure message.
     breakThread = true;
    }
   catch (Exception e)
   {
    breakThread = true;
    // Any other error, such as an I/O fault, is reported once and also marks the copy broken.
    OnFailed(this, new FailedEventArgs(e, Properties.Forms.DialogMoveFilesError));
   }
   finally
   {
    // The stream is closed before the delete below, since File.OpenWrite holds the file unshared
    // and would block deleting it.
    if (clientFileStream != null)
     clientFileStream.Close();
   }
   try
   {
    // If broken the delete the file
    if (breakThread)
    {
     File.Delete(clientFile);
    }
   }
   catch
   {
    // Failure to delete the partial file is ignored; the return value still reports the copy as
    // broken.
    ;
   }

   return !breakThread;
  }

  #region Private method and fields

  /// <summary>
  /// Sends through the application's shared command channel rather than the dialog's
  /// serverCommandResponse; the caller ignores a ServerCommunicationException from it.
  /// </summary>
  protected static void DoAuditLog()
  {
   AuditLogCommand command = new AuditLogCommand(LogEntryAuditFactory.AuditConfigurationExported("", "", ""));

   StaticApp.App.ServerCommandResponse.SendCommand(command);
  }

  private IServerCommandResponse serverCommandResponse;
  private string destinationPath;
  private Thread workerThread;
  private CultureInfo workerUICulture;
  /// <summary>
  /// Highest validate/create progress seen, starting at 0; compression progress builds on it.
  /// </summary>
  private int _totalValue;

  /// <summary>
  /// The OnAbort method is called when the users has pressed abort.
  /// </summary>
  /// <param name="sender"></param>
  /// <param name="e"></param>
  private void OnAbort(object sender, EventArgs e)
  {
   // Nothing to stop if the worker was never started.
   if (workerThread != null)
   {
    // The interrupt is raised when the worker next sleeps, waits or joins, as in its 10 ms polls;
    // Join then blocks the calling thread until the worker returns, so the abort command goes out
    // only after local work has stopped.
    workerThread.Interrupt();
    workerThread.Join();

    BackupConfigCommand commandToSend = new BackupConfigCommand(BackupConfigAction.AbortBackup);
    commandToSend.Token = BackupConfigCommand.TokenId;  // set the TokenId

    try
    {
     serverCommandResponse.SendCommand(commandToSend);
    }
    catch (ServerCommunicationException)
    {
     // On a communication failure the dialog is marked cancelled before the exception propagates,
     // and UnsubscribeEvents is skipped.
     DialogResult = DialogResult.Cancel;
     throw;
    }
   }

   UnsubscribeEvents();
  }

  private void UnsubscribeEvents()
  {
   Abort -= OnAbort;
   Shown -= BackupDialog_Shown;
  }

  /// <summary>
  /// Applies the designer resources stored under "$this" to this form.
  /// </summary>
  private void InitializeComponent()
  {
   System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DialogBackup));
   this.SuspendLayout();
   // 
   // DialogBackup
   // 
   resources.ApplyResources(this, "$this");
   this.Name = "DialogBackup";
   this.ResumeLayout(false);

  }
  #endregion //Private method and fields
 }
}
