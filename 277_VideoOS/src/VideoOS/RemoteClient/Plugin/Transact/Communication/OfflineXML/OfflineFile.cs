/*
 * Describes one exported XML data file by its path and the ranges of line times, line ids and
 * transaction ids it covers, and reads that file into linked TransactionLine objects. Read walks
 * the XML with a forward-only reader: each transaction element starts a new Transaction, each line
 * element adds a line, the following CDATA gives the line's text and the following plain text
 * gives its time. Ids continue from FirstLineId and FirstTransactionId, so a file listed in an
 * index keeps the numbering recorded there, and after reading the ranges are overwritten from the
 * lines actually found. GetXml writes the metadata in the form OfflineIndexFile parses.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Globalization;
using VideoOS.RemoteClient.Plugin.Transact.Cache;

namespace VideoOS.RemoteClient.Plugin.Transact.Communication.OfflineXML
{
    public class OfflineFile
    {
        public string Path { get; set; }
        public DateTime FirstLineTimestamp { get; set; }
        public DateTime LastLineTimestamp { get; set; }
        public int FirstLineId { get; set; }
        public int LastLineId { get; set; }
        public int FirstTransactionId { get; set; }
        public int LastTransactionId { get; set; }

        /// <summary>
        /// Defaults start ids at 1 with a minimal time range; Read replaces them with the real
        /// values.
        /// </summary>
        public OfflineFile()
        {
            FirstLineTimestamp = DateTime.MinValue;
            LastLineTimestamp = DateTime.MinValue;
            FirstLineId = 1;
            LastLineId = 1;
            FirstTransactionId = 1;
            LastTransactionId = 1;
        }

        public List<TransactionLine> Read()
        {
            var transactionLines = new List<TransactionLine>();

            Transaction currentTransaction = null;
            TransactionLine currentTransactionLine = null;

            // Example: FirstLineId 501 and three line elements give ids 501, 502 and 503, and
            // LastLineId becomes 503 after the read.
            int transactionId = FirstTransactionId;
            int lineId = FirstLineId;
            int lineNumber = 1;

            using (var xr = new XmlTextReader(Path))
            {
                // With no resolver, DTDs and external entities referenced by the file are not
                // fetched.
                xr.XmlResolver = null;
                while (xr.Read())
                {
                    switch (xr.NodeType)
                    {
                        case XmlNodeType.Element:
                            // Element names are compared exactly; other elements such as the raw
                            // wrapper or the text and time elements are passed over, so only
                            // nesting order matters.
                            if (xr.LocalName.Equals("transaction"))
                            {
                                var transaction = new Transaction(transactionId++, currentTransaction);
                                if (currentTransaction != null)
                                {
                                    currentTransaction.Next = transaction;
                                }
                                currentTransaction = transaction;
                                // Line numbers restart at 1 in each transaction while line ids
                                // keep counting across transactions.
                                lineNumber = 1;
                            }
                            else if (xr.LocalName.Equals("line"))
                            {
                                //<line><time>2011/11/17 15:08:27:520</time><text><![CDATA[Hello Receipt!]]></text></line>
                                var line = new TransactionLine(lineId++, lineNumber++, "", DateTime.MinValue, currentTransaction, currentTransactionLine);
                                // Links the new line after the previous one even across
                                // transaction boundaries, so Next and Previous chain every line in
                                // the file.
                                if (currentTransactionLine != null)
                                {
                                    currentTransactionLine.Next = line;
                                }
                                transactionLines.Add(line);
                                // Lines must sit inside a transaction element, since each line is
                                // added to the current transaction's list.
                                currentTransaction.Lines.Add(line);
                                currentTransactionLine = line;
                            }
                            break;
                        case XmlNodeType.CDATA:
                            // Any CDATA node is taken as the text of the most recent line, so line
                            // text must be written as CDATA.
                            currentTransactionLine.Text = xr.Value;
                            break;
                        case XmlNodeType.Text:
                            // Every plain text node is parsed as a time in this exact
                            // invariant-culture format, so other text content throws
                            // FormatException; the value is then marked UTC without conversion.
                            currentTransactionLine.TimeStamp = DateTime.ParseExact(xr.Value, "yyyy/M/d H:m:s:fff", CultureInfo.InvariantCulture);
                            currentTransactionLine.TimeStamp = DateTime.SpecifyKind(currentTransactionLine.TimeStamp, DateTimeKind.Utc);
                            break;
                    }
                }
            }

            // An empty file keeps the previous range values.
            if (transactionLines.Count > 0)
            {
                FirstLineTimestamp = transactionLines[0].TimeStamp;
                LastLineTimestamp = transactionLines[transactionLines.Count - 1].TimeStamp;
                FirstLineId = transactionLines[0].LineId;
                LastLineId = transactionLines[transactionLines.Count - 1].LineId;
                FirstTransactionId = transactionLines[0].Parent.TransactionId;
                LastTransactionId = transactionLines[transactionLines.Count - 1].Parent.TransactionId;
            }
            return transactionLines;
        }

        /// <summary>
        /// Times use the round-trip "O" format and the path is XML-escaped, so the string can be
        /// embedded in an index document and parsed back by OfflineIndexFile.
        /// </summary>
        public string GetXml()
        {
            return "<offlinefile>" +
                    "<path>" + System.Security.SecurityElement.Escape(Path) + "</path>" +
                    "<firstlinetime>" + FirstLineTimestamp.ToString("O") + "</firstlinetime>" +
                    "<lastlinetime>" + LastLineTimestamp.ToString("O") + "</lastlinetime>" +
                    "<firstlineid>" + FirstLineId + "</firstlineid>" +
                    "<lastlineid>" + LastLineId + "</lastlineid>" +
                    "<firsttransactionid>" + FirstTransactionId + "</firsttransactionid>" +
                    "<lasttransactionid>" + LastTransactionId + "</lasttransactionid>" +
                    "</offlinefile>";
        }
    }
}
