using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Globalization;
using System.Runtime.Serialization;
using VideoOS.Platform.Transact.Services.DataContracts;
using VideoOS.Transact.Common;

namespace VideoOS.Transact.ClientPlugin.Export
{
    /// <summary>
    /// Utility for writing Transact xml files. The TransactExporter can either write output to a given directory or it can write to a memory stream
    /// to allow estimation of export size.
    /// </summary>
    internal class TransactExporter
    {
        /// <summary>
        /// Empty means every write goes to a throwaway MemoryStream, so only sizes are collected
        /// and nothing reaches disk.
        /// </summary>
        private readonly string _folderPath;
        /// <summary>
        /// Running total of compressed bytes over every data file plus the summary; CloseExport
        /// returns it.
        /// </summary>
        private long _exportSize;
        /// <summary>
        /// Collects one interval entry per written data file, keyed by source, for the summary
        /// file.
        /// </summary>
        private ExportSummary _sources = new ExportSummary();

        /// <summary>
        /// Constructor that writes output to memory streams
        /// </summary>
        public TransactExporter()
        {
            _folderPath = string.Empty;
        }

        /// <summary>
        /// Constructor that writes output to the provided directory
        /// </summary>
        /// <param name="folderPath">Directory path for writing the output</param>
        public TransactExporter(string folderPath)
        {
            _folderPath = folderPath;
        }

        /// <summary>
        /// Close the exporter by writing summary to the output directory/memory stream
        /// </summary>
        /// <returns>Size of export in bytes</returns>
        [SuppressMessage("Microsoft.Usage", "CA2202:Do not dispose objects multiple times", Justification = "GZipStream parameter set to leave stream open")]
        public long CloseExport()
        {
            // Declared outside the try so the finally can dispose it even when compression or
            // serialization throws.
            Stream stream = null;

            try
            {
                if (string.IsNullOrEmpty(_folderPath))
                {
                    stream = new MemoryStream();
                }
                else
                {
                    string filePath = Path.Combine(_folderPath, Constants.ExportSummaryFile + Constants.ExportFileExtension);
                    stream = File.Create(filePath);
                }
                // The GZipStream is told to leave the stream open, so the underlying stream is
                // still readable after the compressed data is flushed and its Length can be taken.
                using (var gz = new GZipStream(stream, CompressionLevel.Fastest, true))
                {
                    var serializer = new DataContractSerializer(typeof(ExportSummary));
                    serializer.WriteObject(gz, _sources);
                }

                // Length is read after the GZipStream is disposed, because only then is the final
                // compressed block flushed; reading it earlier would undercount.
                _exportSize += stream.Length;
            }
            finally
            {
                stream?.Dispose();
            }

            // Clearing lets the same exporter start a fresh summary; the running size total is not
            // reset.
            _sources.ExportIntervals.Clear();

            return _exportSize;
        }

        /// <summary>
        /// Writes lines for a certain source to output directory/memory stream
        /// </summary>
        /// <param name="sourceId">The source of the transaction lines</param>
        /// <param name="transactionLines">List of transaction lines</param>
        [SuppressMessage("Microsoft.Usage", "CA2202:Do not dispose objects multiple times", Justification = "GZipStream parameter set to leave stream open")]
        public void WriteTransactionLines(Guid sourceId, IEnumerable<TransactionLine> transactionLines)
        {
            // An empty batch writes no file and no summary entry.
            if (!transactionLines.Any())
            {
                return;
            }

            // The file name uses the first line's time on a 24-hour clock and its line id, so
            // batches for one source that start in the same minute still get distinct names.
            string fileName = string.Format(CultureInfo.InvariantCulture, "{0}_{1}_{2}.xpt", sourceId, transactionLines.First().LineTimestamp.ToString("yy-MM-dd_HH-mm", CultureInfo.InvariantCulture), transactionLines.First().LineId);
            Stream stream = null;

            try
            {
                if (string.IsNullOrEmpty(_folderPath))
                {
                    stream = new MemoryStream();
                }
                else
                {
                    string filePath = Path.Combine(_folderPath, fileName);
                    stream = File.Create(filePath);
                }
                using (var gz = new GZipStream(stream, CompressionLevel.Fastest, true))
                {
                    var serializer = new DataContractSerializer(typeof(IEnumerable<TransactionLine>));
                    serializer.WriteObject(gz, transactionLines);
                }

                // As in CloseExport, Length is taken only after the GZipStream has been disposed
                // and flushed.
                _exportSize += stream.Length;
            }
            finally
            {
                stream?.Dispose();
            }

            // store source/interval info
            CreateIntervalNode(sourceId, transactionLines.First().LineTimestamp, transactionLines.Last().LineTimestamp,
                transactionLines.First().LineId, transactionLines.Last().LineId, fileName);
        }

        /// <summary>
        /// Store information for one export interval
        /// </summary>
        private void CreateIntervalNode(Guid sourceId, DateTime beginTime, DateTime endTime, long beginLineId, long endLineId, string fileName)
        {
            // First and last are taken in enumeration order, so the interval is correct only when
            // the lines arrive sorted by time and id.
            var info = new ExportIntervalInfo { BeginTime = beginTime, EndTime = endTime, 
                BeginLineId = beginLineId, EndLineId = endLineId, FileName = fileName};
            List<ExportIntervalInfo> intervals;

            // A source can have many intervals, one for each written batch file.
            if (_sources.ExportIntervals.TryGetValue(sourceId, out intervals))
            {
                intervals.Add(info);
            }
            else
            {
                _sources.ExportIntervals.Add(sourceId, new List<ExportIntervalInfo> { info });
            }
        }
    }
}
