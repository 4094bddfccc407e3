/*
 * Exports Transact receipt data for a time range into per-source folders holding XML data files
 * plus a .mti index that the offline cache can later read. ExportStarting launches ThreadFunction
 * on a background thread; the host then polls Progress, LastErrorMessage and ExportProperties, and
 * the cancel, complete and fail callbacks set _shouldStop, which the thread checks between items
 * and chunks. For each selected view item the thread starts a cache control, pulls transactions
 * chunk by chunk, groups them into files of roughly _exportFileSize lines, writes the index and
 * records its location as the item's DataLocation.
 */
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using VideoOS.RemoteClient.Application.Common.Plugin;
using VideoOS.RemoteClient.Application.DRARIVEL;
using System.IO;
using System.Windows.Forms;
using System.Threading;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Plugin.Transact.Communication.OfflineXML;
using VideoOS.RemoteClient.Application.Data.Configuration;
using System.Xml;
using VideoOS.RemoteClient.Application.Common;
using System.Globalization;
using VideoOS.RemoteClient.Application.Data.Offline;
using VideoOS.RemoteClient.Plugin.Transact.Cache;
using System.Configuration;
using VideoOS.Transact.Version;

namespace VideoOS.RemoteClient.Plugin.Transact.Export
{
    public class Exporter : IDataExporter, IFileMappingExporter, IExporter
    {
        /// <summary>
        /// Volatile because the export thread writes these while the host thread reads them; the
        /// list in _exportData is itself a plain list filled from the export thread.
        /// </summary>
        private volatile string _lastErrorMessage;
        private volatile int _progress;
        private volatile List<ExportProperties> _exportData;
        private volatile bool _shouldStop;
        private volatile IExporterSettings _settings;
        private Thread _exporterThread;
        private volatile IControllerManager _controllerManager;
        /// <summary>
        /// Lines per data file before a new file is started; overridable by configuration.
        /// </summary>
        private int _exportFileSize = 10000;
        /// <summary>
        /// Passed to the cache control as the chunk size for each request.
        /// </summary>
        private int _lineChunkSize = 500;

        public Exporter(IExporterSettings settings, IControllerManager controllerManager)
        {
            this._settings = settings;
            this._controllerManager = controllerManager;
            this._exportData = new List<ExportProperties>();

            int tmp;

            // Only positive integers override the defaults; a missing, non-numeric or non-positive
            // value keeps 10000 and 500.
            if (ConfigurationManager.AppSettings["Transact.Export.FileMaxLines"] != null && int.TryParse(ConfigurationManager.AppSettings["Transact.Export.FileMaxLines"], out tmp) && tmp > 0)
            {
                _exportFileSize = tmp;
            }

            if (ConfigurationManager.AppSettings["Transact.Export.LineChunkSize"] != null && int.TryParse(ConfigurationManager.AppSettings["Transact.Export.LineChunkSize"], out tmp) && tmp > 0)
            {
                _lineChunkSize = tmp;
            }
        }

        public bool IncludeInExport
        {
            get { return true; }
        }

        /// <summary>
        /// Returns a single folder mapping whatever the source directory.
        /// </summary>
        public List<ViewerMapping> GetExportFileMappings(DirectoryInfo sourceBaseDir)
        {
            var mappings = new List<ViewerMapping>();
            mappings.Add(new ViewerFolderMapping());
            return mappings;
        }

        public void ExportCancelled()
        {
            this._shouldStop = true;
        }

        public void ExportComplete(int result)
        {
            // Completion and failure also set the stop flag, so a thread still running stops at
            // its next check.
            this._shouldStop = true;
        }

        public void ExportFailed()
        {
            this._shouldStop = true;
        }

        public void ExportStarting()
        {
            // Reset before the thread starts so an earlier stop does not end the new run at once.
            _shouldStop = false;
            _exporterThread = new Thread(new ThreadStart(ThreadFunction));
            _exporterThread.Name = VersionConstants.ProductName + " Export thread";
            // Background thread, so it does not keep the process alive on exit.
            _exporterThread.IsBackground = true;
            _exporterThread.Start();
        }

        public string LastErrorMessage
        {
            get { return _lastErrorMessage; }
        }

        public int Progress
        {
            get { return _progress; }
        }

        public List<ExportProperties> ExportProperties
        {
            get { return _exportData; }
        }

        public void ThreadFunction()
        {
            // Progress starts at 0 and ends at 100 even when the export fails or is stopped; a
            // failure shows only in LastErrorMessage.
            this._lastErrorMessage = null;
            this._progress = 0;
            try
            {
                List<TransactViewItem> viewItems = new List<TransactViewItem>();

                foreach (var settings in _settings.ExportSettings)
                {
                    // Only settings for Transact view items are exported, each rebuilt from its
                    // stored XML.
                    if (settings.ExportViewItemSetting != null && settings.ExportViewItemSetting.ViewItemType.Equals(typeof(TransactViewItem).FullName))
                    {
                        var viewItemXml = settings.ExportViewItemSetting.ViewItemXml;
                        XmlDocument xd = new XmlDocument();
                        xd.LoadXml(viewItemXml);
                        var viewItem = new TransactViewItem(xd.FirstChild);

                        // Offline initialisation follows the global application state, while the
                        // cache control type below follows the injected controller manager.
                        if (Application.Application.ControllerManager.ApplicationController.IsOffline)
                        {
                            viewItem.InitializeOffline(Application.Application.ControllerManager.ApplicationController.OfflineManager.DataDirectory);
                        }

                        CacheControlBase cacheControl;
                        if (_controllerManager.ApplicationController.IsOffline)
                        {
                            cacheControl = new CacheControlOffline(_controllerManager, null, viewItem, new List<ReceiptTest.SearchPattern>());
                        }
                        else
                        {
                            cacheControl = new CacheControlSOAP(_controllerManager, null, viewItem, new List<ReceiptTest.SearchPattern>());
                        }
                        // Started before the item is used; for offline data this loads the index
                        // and positions the cache on the newest file.
                        cacheControl.Start();

                        viewItem.CacheControl = cacheControl;
                        viewItems.Add(viewItem);
                    }
                }
                // Converted to UTC to match line times, which Read marks as UTC.
                DateTime beginTime = _settings.BeginTime.ToUniversalTime();
                DateTime endTime = _settings.EndTime.ToUniversalTime();
                string currentRootExportDir = Path.Combine(_settings.DestinationDirectory, VersionConstants.ProductCoreName);
                double completedItemProgress = 0;

                foreach (var viewItem in viewItems)
                {
                    if (_shouldStop)
                    {
                        break;
                    }

                    //Create a directory for each view item
                    string viewItemExportPath = Path.Combine(currentRootExportDir, viewItem.SourceName);
                    // Any earlier export for the same source name under this destination is
                    // deleted with its contents.
                    if (Directory.Exists(viewItemExportPath))
                    {
                        Directory.Delete(viewItemExportPath, true);
                    }
                    Directory.CreateDirectory(viewItemExportPath);

                    // Each item gets its own index, line counter and file number, so data files
                    // are numbered from 0 per source.
                    var indexFile = new OfflineIndexFile();
                    int currentFileLineCount = 0;
                    int currentFileNumber = 0;
                    List<Transaction> transactionsAddedToCurrentFile = new List<Transaction>();

                    //Load lines from the first interval up to end time or a maximum number of lines
                    if (_shouldStop)
                    {
                        break;
                    }
                    List<Transaction> lastChunk = viewItem.CacheControl.GetExportChunkFromTime(beginTime, endTime, _lineChunkSize);

                    //Process data from the lastChunk, splitting it out into file batches, also take into account that some of it may overlap the end time.
                    AddTransactionsToExport(indexFile, lastChunk, transactionsAddedToCurrentFile, viewItemExportPath, viewItem.SourceName, ref currentFileLineCount, ref currentFileNumber);
                    UpdateProgress(completedItemProgress, GetEstimatedItemProgress(lastChunk, beginTime, endTime), viewItems.Count);

                    //IterateLoop until the end time has been reached.
                    while (lastChunk.Count > 0 && lastChunk[lastChunk.Count - 1].LastLine.TimeStamp < endTime)
                    {
                        // The loop continues from the last exported line id until a chunk is empty
                        // or its last line reaches endTime; this break only leaves the loop, and
                        // the check after it leaves the item loop.
                        if (_shouldStop)
                        {
                            break;
                        }
                        //Request more lines from the interval and process them
                        lastChunk = viewItem.CacheControl.GetExportChunkAfterLineId(lastChunk[lastChunk.Count - 1].LastLine.LineId, beginTime, endTime, _lineChunkSize);
                        AddTransactionsToExport(indexFile, lastChunk, transactionsAddedToCurrentFile, viewItemExportPath, viewItem.SourceName, ref currentFileLineCount, ref currentFileNumber);
                        UpdateProgress(completedItemProgress, GetEstimatedItemProgress(lastChunk, beginTime, endTime), viewItems.Count);
                    }

                    //Write index file and add it to export data
                    if (_shouldStop)
                    {
                        break;
                    }
                    // Skipped when stopped, so a stopped item keeps any data files already written
                    // but gets no .mti and no export property.
                    FlushTransactionsToExport(indexFile, transactionsAddedToCurrentFile, viewItemExportPath, viewItem.SourceName, currentFileLineCount, currentFileNumber, ((ConfigurationItemBase)viewItem).Id);
                    completedItemProgress += 1.0 / viewItems.Count;
                    // Example: with four items, finishing the second sets completedItemProgress to
                    // 0.5 and Progress to 50; 99 is the cap until the final assignment.
                    _progress = Math.Min(99, (int)(100 * completedItemProgress));
                }
            }
            catch (Exception ex)
            {
                // An error abandons all remaining items; the message is the localized prefix plus
                // the exception text.
                this._lastErrorMessage = Strings.ResourceManager.GetString("ExportError", LanguageControl.SelectedLanguage) + " " + ex.Message;
            }
            this._progress = 100;
        }

        /// <summary>
        /// Adds whole transactions to the pending file and writes it once the running count exceeds
        /// the limit, so a file can pass _exportFileSize by up to one transaction. Example: limit
        /// 10000, 9990 pending lines and a 15-line transaction write a 10005-line file, reset the
        /// count to 0 and advance the file number. The list and counters carry across chunks
        /// through the reference parameters.
        /// </summary>
        private void AddTransactionsToExport(OfflineIndexFile indexFile, List<Transaction> addedTransactions, List<Transaction> fileTransactions, string viewItemExportPath, string sourceName, ref int lineCount, ref int fileNumber)
        {
            foreach (var transaction in addedTransactions)
            {
                fileTransactions.Add(transaction);
                lineCount += transaction.Lines.Count;
                if (lineCount > _exportFileSize)
                {
                    WriteTransactions(indexFile, fileTransactions, viewItemExportPath, sourceName, lineCount, fileNumber);
                    fileTransactions.Clear();
                    lineCount = 0;
                    fileNumber++;
                }
            }
        }

        private void FlushTransactionsToExport(OfflineIndexFile indexFile, List<Transaction> fileTransactions, string viewItemExportPath, string sourceName, int lineCount, int fileNumber, Guid viewItemId)
        {
            // Writes the remaining partial file, then the index, even when the item produced no
            // data, which gives an empty index.
            if (fileTransactions.Count > 0)
            {
                WriteTransactions(indexFile, fileTransactions, viewItemExportPath, sourceName, lineCount, fileNumber);
            }

            string exportMtiFileName = Path.Combine(viewItemExportPath, sourceName + ".mti");
            WriteExportMti(exportMtiFileName, indexFile);
            var exportProperty = new ExportProperties();
            exportProperty.Id = viewItemId;
            var dataProperty = new ExportProperty();
            // DataLocation points at the .mti, relative to the destination when
            // GetRelativePathIfPossible can make it so, and ends in .mti, the suffix
            // CacheControlOffline treats as an index.
            dataProperty.SetProperty("DataLocation", OfflineUtil.GetRelativePathIfPossible(exportMtiFileName, _settings.DestinationDirectory));
            exportProperty.ExportProperty = dataProperty;
            _exportData.Add(exportProperty);
        }

        /// <summary>
        /// Needs a non-empty list whose first and last transactions have lines, since the range
        /// metadata comes from their first and last lines.
        /// </summary>
        private void WriteTransactions(OfflineIndexFile indexFile, List<Transaction> fileTransactions, string viewItemExportPath, string sourceName, int lineCount, int fileNumber)
        {
            var offlineFile = new OfflineFile();
            offlineFile.FirstLineId = fileTransactions[0].FirstLine.LineId;
            offlineFile.LastLineId = fileTransactions[fileTransactions.Count - 1].LastLine.LineId;
            offlineFile.FirstLineTimestamp = fileTransactions[0].FirstLine.TimeStamp;
            offlineFile.LastLineTimestamp = fileTransactions[fileTransactions.Count - 1].LastLine.TimeStamp;
            offlineFile.FirstTransactionId = fileTransactions[0].TransactionId;
            offlineFile.LastTransactionId = fileTransactions[fileTransactions.Count - 1].TransactionId;
            string exportFileName = sourceName + fileNumber + ".xml";
            // Only the bare file name is stored and OfflineIndexFile joins it with the index
            // folder when reading; for example, source name A and file number 2 give A2.xml beside
            // A.mti.
            offlineFile.Path = exportFileName;
            indexFile.OfflineFiles.Add(offlineFile);
            WriteExportXml(Path.Combine(viewItemExportPath, exportFileName), fileTransactions);
        }

        /// <summary>
        /// Fraction of the time range covered by the chunk's last line, clamped to 0..1, with an
        /// empty chunk counted as done. Example: range 10:00–12:00 with the last line at 11:00
        /// gives 0.5; a zero or negative range gives 0.
        /// </summary>
        private double GetEstimatedItemProgress(List<Transaction> lastChunk, DateTime beginTime, DateTime endTime)
        {
            if (lastChunk.Count == 0)
            {
                return 1.0;
            }
            var timeProgress = lastChunk[lastChunk.Count - 1].LastLine.TimeStamp - beginTime;
            var totalTime = endTime - beginTime;
            if (timeProgress.Ticks < 0 || totalTime.Ticks <= 0)
            {
                return 0;
            }
            else if (timeProgress.Ticks > totalTime.Ticks)
            {
                return 1.0;
            }
            else
            {
                return (double)timeProgress.Ticks / totalTime.Ticks;
            }
        }

        private void UpdateProgress(double completedItemsProgress, double itemProgress, int itemCount)
        {
            // Adds this item's share to the completed fraction and floors. Example: two items,
            // first done (0.5) and second at 0.5, give floor(100 × 0.75) = 75; capped at 99 until
            // the thread ends.
            _progress = Math.Min(99, (int)Math.Floor(100 * (completedItemsProgress + itemProgress / itemCount)));
        }

        /// <summary>
        /// Writes transactions/transaction/raw/line elements with the text as CDATA and the time as
        /// plain text in the format OfflineFile.Read parses; Read ignores the raw wrapper and the
        /// order of text and time.
        /// </summary>
        public void WriteExportXml(string exportPath, List<Transaction> transactions)
        {
            XmlDocument doc = new XmlDocument();
            XmlElement transactionsElement = doc.CreateElement("transactions");
            doc.AppendChild(transactionsElement);
            foreach (var transaction in transactions)
            {
                XmlElement transactionElement = doc.CreateElement("transaction");
                transactionsElement.AppendChild(transactionElement);
                XmlElement rawElement;
                rawElement = rawElement = doc.CreateElement("raw");
                transactionElement.AppendChild(rawElement);
                foreach (var line in transaction.Lines)
                {
                    XmlElement lineElement = doc.CreateElement("line");
                    rawElement.AppendChild(lineElement);
                    XmlElement timeElement = doc.CreateElement("text");
                    lineElement.AppendChild(timeElement);
                    XmlCDataSection cDataSection = doc.CreateCDataSection(line.Text);
                    timeElement.AppendChild(cDataSection);
                    XmlElement lineIdElement = doc.CreateElement("time");
                    lineElement.AppendChild(lineIdElement);
                    DateTime dt = line.TimeStamp;
                    // ToUniversalTime converts Local or Unspecified times, while UTC-kind times
                    // such as those from Read pass unchanged; the invariant culture keeps the
                    // separators fixed.
                    XmlText lineIdText = doc.CreateTextNode(dt.ToUniversalTime().ToString("yyyy/M/d H:m:s:fff", CultureInfo.InvariantCulture));
                    lineIdElement.AppendChild(lineIdText);
                }
            }
            doc.Save(exportPath);
        }

        /// <summary>
        /// Parses the index string before saving, so a malformed string throws instead of producing
        /// a broken file, and the saved document is the XML the path constructor of
        /// OfflineIndexFile reads.
        /// </summary>
        public void WriteExportMti(string exportPath, OfflineIndexFile indexFile)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(indexFile.GetXml());
            doc.Save(exportPath);
        }
    }
}
