using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using System.Xml;

namespace VideoOS.Central.Util
{
    /// <summary>
    /// Class to easily retrieve configuration data from ConfigAPI XmlNode structures.
    /// </summary>
    public class NodeUtil
    {
        private NodeUtil()
        {
        }

        /// <summary>
        /// Read the XML node text associated with the passed id.
        /// </summary>
        /// <param name="node">XmlNode</param>
        /// <param name="id">The id to look for in the XmlNode structure</param>
        /// <returns></returns>
        public static string InnerText(XmlNode node, string id)
        {
            // Looks up only the first direct child element with this name.
            XmlElement n = node[id];
            if (n != null)
                return n.InnerText;
            // Missing elements yield an empty string, never null.
            return "";
        }

        /// <summary>
        /// Read the XML node int associated with the passed id.
        /// </summary>
        /// <param name="node">XmlNode</param>
        /// <param name="id">The id to look for in the XmlNode structure</param>
        /// <param name="defaultInt">Default value</param>
        /// <returns></returns>
        public static int InnerInt(XmlNode node, string id, int defaultInt)
        {
            XmlElement n = node[id];
            int retVal;
            if (n != null)
            {
                try
                {
                    // Parses base 10; a non-number or an out-of-range value falls back to the
                    // default, e.g. "abc" or "99999999999" both give defaultInt.
                    retVal = Convert.ToInt32(n.InnerText, 10);
                }
                catch (Exception)
                {
                    retVal = defaultInt;
                }
            }
            else
                return defaultInt;
            return retVal;
        }

        /// <summary>
        /// Read the XML node bool associated with the passed id.
        /// </summary>
        /// <param name="node">XmlNode</param>
        /// <param name="id">The id to look for in the XmlNode structure</param>
        /// <param name="defaultBool">Default value</param>
        /// <returns></returns>
        public static bool InnerBool(XmlNode node, string id, bool defaultBool)
        {
            XmlElement n = node[id];
            bool retVal;
            if (n != null)
            {
                try
                {
                    // Accepts only "True" or "False" in any case, with surrounding spaces allowed;
                    // "1" or "yes" gives the default.
                    retVal = Convert.ToBoolean(n.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                }
                catch (Exception ex)
                when (ex is FormatException || ex is NullReferenceException)
                {
                    retVal = defaultBool;
                }
            }
            else
                return defaultBool;
            return retVal;
        }

        /// <summary>
        /// Read the XML node children text as a Hashtable
        /// </summary>
        /// <param name="node">XmlNode</param>
        /// <returns></returns>
        public static Hashtable InnerList(XmlNode node)
        {
            Hashtable list = new Hashtable();
            if (node != null)
            {
                try
                {
                    // A failure on any child stops the loop but keeps the entries already added,
                    // so the result may be partial.
                    foreach (XmlNode n in node)
                    {
                        string v = n.InnerText;
                        if (!string.IsNullOrEmpty(v))
                            list.Add(v, "");
                    }
                }
                catch (Exception)
                {
                }
            }
            return list;
        }

        /// <summary>
        /// Read the XML node attributes for attr1 and attr 2 from child nodes to create a Hashtable
        /// </summary>
        /// <param name="node">XmlNode</param>
        /// <param name="attr1">Attribute 1</param>
        /// <param name="attr2">Attribute 2</param>
        /// <returns></returns>
        public static Hashtable InnerListAttr(XmlNode node, string attr1, string attr2)
        {
            Hashtable list = new Hashtable();
            if (node != null)
            {
                try
                {
                    foreach (XmlNode n in node)
                    {
                        // A child without either attribute throws and ends the loop, leaving
                        // earlier pairs in place.
                        string a1 = n.Attributes[attr1].InnerText;
                        string a2 = n.Attributes[attr2].InnerText;
                        if (!string.IsNullOrEmpty(a1) && !string.IsNullOrEmpty(a2))
                            list.Add(a1, a2);
                    }
                }
                catch (Exception)
                {
                }
            }
            return list;
        }


        /// <summary>
        /// Read the XML node children text as a List of string
        /// </summary>
        /// <param name="node">XmlNode</param>
        /// <returns></returns>
        public static List<string> InnerStringList(XmlNode node)
        {
            List<string> list = new List<string>();
            if (node != null)
            {
                try
                {
                    foreach (XmlNode n in node)
                    {
                        string v = n.InnerText;
                        if (!string.IsNullOrEmpty(v))
                            list.Add(v);
                    }
                }
                catch (Exception)
                {
                }
            }
            return list;
        }
    }

    /// <summary>
    /// Creates XmlReader instances with DTD processing prohibited.
    /// </summary>
    public static class SecureXmlReader
    {
        public static XmlReader Create(string serializedXmlData)
        {
            // The string is encoded as UTF-16, which matches how a .NET string is held, so the
            // reader detects it from the byte-order mark.
            return XmlReader.Create(new System.IO.MemoryStream(System.Text.UnicodeEncoding.Unicode.GetBytes(serializedXmlData)),
                SecureXmlReaderSettings.Settings);
        }
    }

    public static class SecureXmlReaderSettings
    {
        /// <summary>
        /// A new settings object is built on each read, so one caller's changes cannot affect
        /// another.
        /// </summary>
        public static XmlReaderSettings Settings => new XmlReaderSettings
        {
            CheckCharacters = true,
            DtdProcessing = DtdProcessing.Prohibit,
            MaxCharactersFromEntities = 1024
        };
    }


    /// <summary>
    /// Counts consecutive failures and reports only every Nth one; the default cycle of
    /// uint.MaxValue effectively reports only the first.
    /// </summary>
    public class NthFailDetector
    {
        readonly uint _cycleCnt;
        uint _failsCount;

        public NthFailDetector(uint cycleCnt = uint.MaxValue)
        {
            _cycleCnt = cycleCnt;
        }

        /// <summary>
        /// Относиться к событию как к успешному, 
        /// только когда все предыдущие события были неудачными.
        /// </summary>
        /// <param name="onPrevFails">Только когда, будут ответы для предыдущих неудач.</param>
        public void OnSuccess(Action<uint> onPrevFails)
        {
            // Reports the length of the failure streak just ended; nothing is reported if there
            // were no failures.
            if (_failsCount != 0)
                onPrevFails?.Invoke(_failsCount);

            _failsCount = 0;
        }

        /// <summary>
        /// Действие на каждое n-е Неудачное выполнение.
        /// </summary>
        /// <param name="onNthFail">номер неудачи начиная с первой = 1</param>
        public void OnFail(Action<uint> onNthFail)
        {
            // Reports failures 1, N+1, 2N+1 and so on; e.g. with N = 3, the callback gets 1, 4, 7.
            // A cycle of 0 throws DivideByZeroException.
            if ((_failsCount % _cycleCnt) == 0)
                onNthFail(_failsCount + 1);

            ++_failsCount;
        }
    }

    public static class Waiter
    {
        /// <summary>
        /// Does wait on this thread for some condition.
        /// </summary>
        /// <param name="exitCondition">exit condition to leave action, if it returns true: execution will be exited</param>
        /// <param name="maxTimeout">maximum time to wait for the condition</param>
        /// <param name="sleepTime">time to sleep before next iteration</param>
        public static void WaitForCondition(Func<bool> exitCondition, TimeSpan maxTimeout, TimeSpan sleepTime)
        {
            DateTime start = DateTime.UtcNow;
            // The condition is checked first, so an already true condition returns without
            // sleeping.
            while (!exitCondition())
            {
                Thread.Sleep(sleepTime);
                var now = DateTime.UtcNow;
                // Returns silently on timeout; the caller must check the condition itself. The
                // total wait can exceed maxTimeout by up to one sleepTime.
                if ((now - start) > maxTimeout)
                    break;
            }
        }
    }
}
