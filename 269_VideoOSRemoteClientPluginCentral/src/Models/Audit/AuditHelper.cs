/*
 * Writes an audit record when a centralized search starts, turning the searched time span, camera
 * list and search definition into fixed numbers of text lines. AuditLogSearch reads the master
 * server id and asks for a search logger for it. If a logger is returned, the lines end in the
 * literal "{newLine}" token and go to its SearchStarted call. Otherwise they end in "\n" and are
 * wrapped in an AuditServerLogsBodySearchStarted message for the audit log service.
 * PrepareItemNames packs camera names into comma-separated lines, and PrepareCriteria cuts the
 * text built by Describe into equal slices, ending with "..." when the text fills every slice.
 */
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Log.SmartClient_en_US.SmartClient.CentralizedSearch;
using VideoOS.Platform;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Managers;
using VideoOS.RemoteClient.Application.Managers.AuditLog.ServerLogBodies;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.Models.Wrappers;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.Properties;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.Models.Audit
{
    internal class AuditHelper : IAuditHelper
    {
        /// <summary>
        /// Maximum characters in one audit line. PrepareItemNames subtracts the indent and line end
        /// from it, and PrepareCriteria multiplies it by the line count to get the total criteria
        /// budget.
        /// </summary>
        private const int _auditLineMaxLength = 400;
        /// <summary>
        /// Number of item lines in the record: the last one is kept for the count of cameras left
        /// out, so only nine carry names. The search-logger path also uses it as its criteria line
        /// count.
        /// </summary>
        private const int _maxItems = 10;
        /// <summary>
        /// Number of criteria lines in the audit-service path.
        /// </summary>
        private const int _maxDefinitions = 10;
        private readonly ILogger _logger;

        /// <summary>
        /// Get access to all smart client information
        /// </summary>
        internal IControllerManager ControllerManager { get; }

        /// <summary>
        /// Both dependencies pass through NullCheck before they are kept.
        /// </summary>
        public AuditHelper(IControllerManager controllerManager, ILogger logger)
        {
            controllerManager.NullCheck(nameof(controllerManager));
            logger.NullCheck(nameof(logger));
            ControllerManager = controllerManager;
            _logger = logger;
        }

        /// <summary>
        /// Any exception thrown while building or sending the record is caught here, so a failed
        /// audit does not reach the caller. In both paths the from and to times are formatted by
        /// LogServiceManager.DateTimeToLogText.
        /// </summary>
        public void AuditLogSearch(DateTime from, DateTime to, List<Item> items, ISearchDefinitionWrapper definition)
        {
            try
            {
                var serverId = GetServerConfigurationMasterServerId;
                var itemsProcessed = 0;
                // Default source name only; Describe replaces it through the ref argument with the
                // search category name before either record is written.
                string strSourceName = Strings.AuditSourceName;

                var searchLogger = GetSearchLogger(serverId);
                // When GetSearchLogger returns null, the record goes to the audit log service in
                // the else branch instead.
                if (searchLogger != null)
                {
                    string loginToken = ControllerManager.ServerCommandController.GetLoginToken(serverId);
                    // Nine name lines; the tenth item argument is the count of cameras left out.
                    // Example: 30 names of 100 characters fit three to a line (100 + 102 + 102
                    // within 389), so 27 names are written and itemsProcessed is 27.
                    var linesItems = PrepareItemNames(items, maxOutItems: _maxItems - 1, itemsProcessed: out itemsProcessed, useOldNewline: true, maxCharsPerLine: _auditLineMaxLength);

                    int iItem = 0;

                    // Ten criteria lines, sliced from a description with a budget of 4000
                    // characters.
                    var linesCriteria = PrepareCriteria(definition, _maxItems, ref strSourceName, true);
                    int iCrit = 0;

                    // Arguments are positional: nine name lines, the more-cameras line, then ten
                    // criteria lines. In the 30-camera example the tenth item line is
                    // AuditMoreCameras filled with 3; when every name fits it is empty.
                    // Environment.NewLine is passed alongside lines that hold the "{newLine}"
                    // token.
                    searchLogger.SearchStarted(
                        loginToken, //LoginToken
                        string.Empty, //SessionId
                        strSourceName, //SourceName
                        string.Empty, //SourceType
                        string.Empty, //SourceFullName
                        DateTime.Now, //DateAndTime
                        Environment.NewLine, //NewLine
                        LogServiceManager.DateTimeToLogText(from), //TimestampFrom
                        LogServiceManager.DateTimeToLogText(to), //TimestampTo
                        linesItems[iItem++], //LinesItemList0
                        linesItems[iItem++], //LinesItemList1
                        linesItems[iItem++], //LinesItemList2
                        linesItems[iItem++], //LinesItemList3
                        linesItems[iItem++], //LinesItemList4
                        linesItems[iItem++], //LinesItemList5
                        linesItems[iItem++], //LinesItemList6
                        linesItems[iItem++], //LinesItemList7
                        linesItems[iItem++], //LinesItemList8
                        items.Count > itemsProcessed ? FormattableString.Invariant($"  {MakeMoreItemsString(Strings.AuditMoreCameras, items.Count - itemsProcessed)}{{newLine}}") : string.Empty, //LinesItemList9
                        linesCriteria[iCrit++], //LinesCriteria0
                        linesCriteria[iCrit++], //LinesCriteria1
                        linesCriteria[iCrit++], //LinesCriteria2
                        linesCriteria[iCrit++], //LinesCriteria3
                        linesCriteria[iCrit++], //LinesCriteria4
                        linesCriteria[iCrit++], //LinesCriteria5
                        linesCriteria[iCrit++], //LinesCriteria6
                        linesCriteria[iCrit++], //LinesCriteria7
                        linesCriteria[iCrit++], //LinesCriteria8
                        linesCriteria[iCrit]); //LinesCriteria9
                }
                else
                {
                    // Same packing as above but with "\n" line ends, which leaves 397 characters
                    // per line for names instead of 389.
                    var linesItems = PrepareItemNames(items, maxOutItems: _maxItems - 1, itemsProcessed: out itemsProcessed, useOldNewline: false, maxCharsPerLine: _auditLineMaxLength);
                    // Grows the nine name lines to ten; the new slot is assigned right below.
                    Array.Resize(ref linesItems, _maxItems);
                    var linesCriteria = PrepareCriteria(definition, _maxDefinitions, ref strSourceName, false);

                    // The last item line, left free above, holds the count of cameras left out. For
                    // example, 25 cameras with 18 processed logs 7.
                    if (items.Count > itemsProcessed)
                        linesItems[_maxItems - 1] = FormattableString.Invariant($"  {MakeMoreItemsString(Strings.AuditMoreCameras, items.Count - itemsProcessed)}\n");
                    else
                        linesItems[_maxItems - 1] = string.Empty;

                    // Carries the server id itself rather than a login token, plus both line
                    // arrays and their fixed sizes.
                    var auditServerLogsBody = new AuditServerLogsBodySearchStarted(
                        string.Empty,
                        strSourceName,
                        string.Empty,
                        serverId,
                        LogServiceManager.DateTimeToLogText(from),
                        LogServiceManager.DateTimeToLogText(to),
                        linesItems,
                        linesCriteria,
                        _maxItems,
                        _maxDefinitions);

                    ControllerManager.ApplicationController.AuditLogServiceManager.LogMessage(auditServerLogsBody);
                }
            }
            catch (Exception exc)
            {
                // Only the exception message is recorded, and the exception is not rethrown.
                _logger.LogError("Error writing to the audit log (AuditHelper.AuditLogSearch): {ExceptionMessage}.", exc.Message);
            }
        }

        /// <summary>
        /// AuditLogSearch checks this result for null to choose between the search logger and the
        /// audit log service.
        /// </summary>
        internal Search GetSearchLogger(Guid serverId)
        {
            return ControllerManager.ApplicationController.LogServiceManager.GetSearchLogger(serverId);
        }

        /// <summary>
        /// Fills the template's placeholder with count under the invariant culture; used for the
        /// more-cameras line.
        /// </summary>
        internal string MakeMoreItemsString(string strTemplate, int count)
        {
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, strTemplate, count);
        }

        /// <summary>
        /// Read through the controller chain on each access; both audit paths use this id.
        /// </summary>
        internal Guid GetServerConfigurationMasterServerId => ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.MasterServerId;

        /// <summary>
        /// Prepare Criteria lines in exactly <c>linesBufSize</c> lines.
        /// Missing lines are filled with empty strings.
        /// </summary>
        internal static string[] PrepareCriteria(ISearchDefinitionWrapper definition, int linesBufSize, ref string strSourceName, bool useOldNewline, int maxCapacity = -1)
        {
            // Every slot starts as an empty string, so unused lines come back empty rather than
            // null.
            string[] bufLines = Enumerable.Repeat("", linesBufSize).ToArray();

            int srcStart = 0; // start index where copy begins.
            int bufLine = 0; // line to start copy
            // With the default maxCapacity and 10 lines this is 4000 characters in total.
            int capacity = maxCapacity > 0 ? maxCapacity : linesBufSize * _auditLineMaxLength; // current total capacity available. It decreases when lines are being copied
            // 400 per line in the default case; capacity is split evenly, and any remainder of the
            // division is never filled.
            var lineCapacity = capacity / linesBufSize; // capacity of a single line. 

            // Describe can return more than capacity, because it stops only after a filter has
            // already pushed the text past the limit.
            var s = Describe(definition, capacity, ref strSourceName, useOldNewline);

            // Copies the description in slices of lineCapacity until the lines, the text or the
            // capacity run out. Example: 950 characters give lines of 400, 400 and 150, leaving
            // 3050 capacity and seven empty lines.
            while ((bufLine < linesBufSize) && (srcStart < s.Length) && (capacity > 0))
            {
                var length = Math.Min(s.Length - srcStart, Math.Min(lineCapacity, capacity));
                bufLines[bufLine++] = s.Substring(srcStart, length);
                srcStart += length;
                capacity -= length; // reduce the total capacity available.
            }

            // Capacity reaches zero only when every line was filled to lineCapacity, so the text
            // may have been cut; a description of exactly the full capacity also lands here and
            // gets the marker.
            if (capacity == 0)
            {
                // After a full fill bufLine equals linesBufSize, so the index is clamped to the
                // last line.
                int toFixIndex = Math.Min(bufLine, linesBufSize - 1);

                // Example: with 10 lines of 400, a 4200-character description leaves the tenth
                // line at 400 characters, and its last three are replaced by "...".
                if (bufLines[toFixIndex].Length > lineCapacity - 3)
                {
                    bufLines[toFixIndex] = bufLines[toFixIndex].Substring(0, bufLines[toFixIndex].Length - 3) + "...";
                }
            }

            return bufLines;
        }

        /// <summary>
        /// Builds a single text: a line end, " - " and the category name, then each kept filter as
        /// its quoted name and, when it has values, their serialized forms in brackets, for example
        /// "\n - Name: 'A': [v1, v2]; 'B'". As a side effect it sets the caller's source name to
        /// the category name.
        /// </summary>
        private static string Describe(ISearchDefinitionWrapper def, int capacity, ref string strSourceName, bool useOldNewline)
        {
            var strBuilder = new System.Text.StringBuilder();
            // The first kept filter follows the category name with ": ", and later ones are
            // separated by "; "; a skipped filter does not switch the separator.
            string strSep = ": ";

            // Write the criteria name
            strSourceName = def.SearchAttributeCategory.Name;
            // useOldNewline selects the literal "{newLine}" token or a real "\n", the same choice
            // PrepareItemNames makes for its line ends.
            if (useOldNewline)
                strBuilder.Append(FormattableString.Invariant($"{{newLine}} - {strSourceName}"));
            else
                strBuilder.Append(FormattableString.Invariant($"\n - {strSourceName}"));

            // Write filter values
            if (def.SearchDefinition.SearchCriteria.AllFilterValues.Any())
            {
                // A filter whose first value is a SmartSearchFilterValue is left out when none of
                // its selections has a mask containing "0".
                foreach (var filter in def.SearchDefinition.SearchCriteria.AllFilterValues)
                {
                    // SKIP Unmarked areas
                    if (filter.Value.FirstOrDefault() is VideoOS.SearchAgents.Shared.SmartSearchFilterValue ssfw)
                        if (!ssfw.Selections.Any(x => x.Mask.Contains("0")))
                            continue;

                    strBuilder.Append(FormattableString.Invariant($"{strSep}'{filter.Key.Name}'"));
                    // Values are serialized one by one and joined with ", "; an empty join adds no
                    // brackets.
                    var value = string.Join(", ", filter.Value.Select(i => i.Serialize()));
                    if (!string.IsNullOrEmpty(value))
                    {
                        strBuilder.Append(FormattableString.Invariant($": [{value}]"));
                    }
                    strSep = "; ";
                    // Checked after appending, so the text can exceed capacity by up to one
                    // filter's text; PrepareCriteria cuts off the excess.
                    if (strBuilder.Length > capacity)
                        break;
                }
            }
            return strBuilder.ToString();
        }

        /// <summary>
        /// Prepare item values in exactly <c>maxOutItems</c> number of lines. <New line/>
        /// <c>itemsProcessed</c> will hold number of processed items in out parameter.<New line/>
        /// Each written line ends with one of metacharacters:  "{newLine}" or "\n".
        /// Missing lines are filled with empty strings.
        /// </summary>
        internal static string[] PrepareItemNames(IEnumerable<Item> items, int maxOutItems, out int itemsProcessed, bool useOldNewline, int maxCharsPerLine = _auditLineMaxLength)
        {
            // Unfilled lines remain empty strings.
            string[] bufLines = Enumerable.Repeat("", maxOutItems).ToArray();

            using (var itemEnumerator = items.GetEnumerator())
            {
                int bufLine = 0; // current modified buffer line.
                itemsProcessed = 0;

                var strBuilder = new System.Text.StringBuilder();
                // Room for names on one line after the two-space indent and the line end: 400 - 11
                // = 389 with "{newLine}", 400 - 3 = 397 with "\n".
                var oneLineChars = useOldNewline ? maxCharsPerLine - "  {newLine}".Length : maxCharsPerLine - "  \n".Length;
                int capacity = oneLineChars;
                // MoveNext runs before the line check, so once the last line has been stored one
                // further item is read here but not counted.
                while (itemEnumerator.MoveNext() && bufLine < maxOutItems)
                {
                    var item = itemEnumerator.Current;
                    if (item == null)
                        break;

                    // Names longer than a whole line are cut to oneLineChars, so any single name
                    // fits on an empty line.
                    var strAppend = item.Name.Substring(0, Math.Min(item.Name.Length, oneLineChars));

                    // Only names after the first on a line get the ", " prefix.
                    string strWithSep = strBuilder.Length == 0 ? strAppend : FormattableString.Invariant($", {strAppend}");

                    // Example with "\n" and 100-character names: 100, then 102 and 102 fit into
                    // 397, leaving 93, so the fourth name moves to a new line.
                    if (strWithSep.Length <= capacity)
                    {
                        strBuilder.Append(strWithSep);
                        capacity -= strWithSep.Length;
                        ++itemsProcessed;
                        continue;
                    }

                    // A name that does not fit closes the current line: the line end is appended
                    // and the line is stored with a two-space indent.
                    if (useOldNewline)
                        strBuilder.Append("{newLine}");
                    else
                        strBuilder.Append('\n');

                    bufLines[bufLine++] = FormattableString.Invariant($"  {strBuilder.ToString()}");

                    // The name that did not fit opens the next line without a separator and is
                    // counted now, although its line is not stored yet.
                    strBuilder = new System.Text.StringBuilder(strAppend);
                    capacity = oneLineChars - strBuilder.Length;
                    ++itemsProcessed;
                }

                // All lines are full, or items remain. The name still held in the builder is
                // never written, so it is taken off the count.
                if (bufLine >= maxOutItems || itemEnumerator.MoveNext())
                {
                    --itemsProcessed; // last item is NOT processed
                    return bufLines;
                }

                //we are at the end of the enumeration
                if (useOldNewline)
                    strBuilder.Append("{newLine}");
                else
                    strBuilder.Append('\n');

                // Reached when no items remain and a line is still free, so the last partial line
                // is stored. With no items this stores only the indent and line end in the first
                // line, and itemsProcessed stays 0.
                bufLines[bufLine] = FormattableString.Invariant($"  {strBuilder.ToString()}");
            }

            return bufLines;
        }
    }
}
