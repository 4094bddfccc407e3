/*
 * Adds binding helpers that fix the SQL type and maximum length for recurring kinds of values, all
 * routed through the base class binders, so truncation and null handling follow BindString. Two
 * helpers serialize arrays into an <Ids><Id>…</Id></Ids> XML document bound as an Xml parameter,
 * or bind NULL for null or empty arrays. FormatDateTime renders a DateTime as culture-independent
 * text.
 */
using System;
using System.Data;

using System.Text;
using System.IO;
using System.Xml.Serialization;
using System.Globalization;

namespace VideoOS.Management.Server.GetConfiguration
{
    internal class VmoResourceComponent : SqlResourceComponent
    {

        internal VmoResourceComponent(string connectionString) : base(connectionString)
        {
        }

        /// <summary>
        /// The default Guid string is exactly 36 characters, so the limit never truncates; it is
        /// bound as fixed-length Char.
        /// </summary>
        protected void BindGuidType(string parameterName, Guid parameterValue)
        {
            BindString(parameterName, parameterValue.ToString(), 36, false, SqlDbType.Char);
        }
        protected void BindLogIDType(string parameterName, int paramenterValue)
        {
            BindInt(parameterName, paramenterValue);
        }
        /// <summary>
        /// Not nullable, so null binds as an empty string; values are cut to 256 characters.
        /// </summary>
        protected void BindUserIdType(string parameterName, string parameterValue)
        {
            BindString(parameterName, parameterValue, 256, false, SqlDbType.NVarChar);
        }
        protected void BindNameType(string parameterName, string parameterValue)
        {
            BindString(parameterName, parameterValue, 512, false, SqlDbType.NVarChar);
        }
        protected void BindShortNameType(string parameterName, string parameterValue)
        {
            BindString(parameterName, parameterValue, 128, false, SqlDbType.NVarChar);
        }
        protected void BindLongNameType(string parameterName, string parameterValue)
        {
            BindString(parameterName, parameterValue, 1024, false, SqlDbType.NVarChar);
        }
        /// <summary>
        /// Enum.GetName returns null for a value the enum does not define, and that null then binds
        /// as an empty string rather than NULL.
        /// </summary>
        protected void BindEnumType(string parameterName, Type enumType, Enum parameterValue)
        {
            BindString(parameterName, Enum.GetName(enumType, parameterValue), 128, false, SqlDbType.VarChar);
        }
        protected void BindDescription(string parameterName, string parameterValue)
        {
            BindString(parameterName, parameterValue, 1024 * 1024 * 1024 - 1, false, SqlDbType.NVarChar);
        }
        protected void BindUriType(string parameterName, string parameterValue)
        {
            // The only helper here that allows NULL: a null or empty URI binds as DB NULL instead
            // of an empty string.
            BindString(parameterName, parameterValue, 1024 * 1024 * 1024 - 1, true, SqlDbType.NVarChar);
        }
        protected void BindSIDType(string parameterName, string parameterValue)
        {
            BindString(parameterName, parameterValue, 256, false, SqlDbType.VarChar);
        }
        /// <summary>
        /// Uses a 24-hour clock with a colon before the milliseconds, and the invariant culture
        /// keeps the output independent of the thread culture.
        /// </summary>
        protected string FormatDateTime(DateTime dateTime)
        {
            return dateTime.ToString("yyyy-MM-dd HH:mm:ss:fff", System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// For example, {"a","b"} produces
        /// &lt;Ids&gt;&lt;Id&gt;a&lt;/Id&gt;&lt;Id&gt;b&lt;/Id&gt;&lt;/Ids&gt;, with the writer's
        /// XML declaration ahead of it and special characters escaped by the writer.
        /// </summary>
        protected void BindArrayAsXml(string parameterName, string[] idArray)
        {
            if (idArray == null || idArray.Length == 0)
            {
                BindNullValue(parameterName, SqlDbType.Xml);
            }
            else
            {
                StringBuilder sb = new StringBuilder();
                // Disposing the writer flushes its output into sb, so sb is read only after the
                // using block ends.
                using (System.Xml.XmlWriter xw = System.Xml.XmlWriter.Create(sb))
                {
                    xw.WriteStartElement("Ids");
                    for (int i = 0; i < idArray.Length; i++)
                    {
                        xw.WriteElementString("Id", idArray[i]);
                    }
                    xw.WriteEndElement();   // Ids
                }
                string parameterValue = sb.ToString();
                BindXml(parameterName, parameterValue, false);
            }
        }

        /// <summary>
        /// Same shape as BindArrayAsXml, with each Guid written in its 36-character form.
        /// </summary>
        protected void BindGuidArrayAsXml(string parameterName, Guid[] idArray)
        {
            if (idArray == null || idArray.Length == 0)
            {
                BindNullValue(parameterName, SqlDbType.Xml);
            }
            else
            {
                StringBuilder sb = new StringBuilder();
                using (System.Xml.XmlWriter xw = System.Xml.XmlWriter.Create(sb))
                {
                    xw.WriteStartElement("Ids");
                    for (int i = 0; i < idArray.Length; i++)
                    {
                        xw.WriteElementString("Id", idArray[i].ToString());
                    }
                    xw.WriteEndElement();   // Ids
                }
                string parameterValue = sb.ToString();
                BindXml(parameterName, parameterValue, false);
            }
        }
    }
}
