/*
 * Extension methods that wrap each element of a sequence in an XML element inside one root
 * element: strings as <SIDs><SID>…</SID></SIDs>, and Guids or strings as <Ids><Id>…</Id></Ids>. A
 * null sequence throws ArgumentNullException. An empty sequence gives just the root pair, such as
 * "<Ids></Ids>", and elements are written as given.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace VideoOS.EventServer.Common.Infrastructure.Repository
{
    /// <summary>
    /// Utility class for type conversion to xml
    /// </summary>
    public static class ToXmlConverters
    {
        public static string SidsToXml(this IEnumerable<string> sids)
        {
            if (sids == null)
            {
                throw new ArgumentNullException("sids");
            }
            var xmlSidsBuilder = new StringBuilder("<SIDs>");
            foreach (var sid in sids)
            {
                xmlSidsBuilder.AppendFormat(CultureInfo.InvariantCulture, "<SID>{0}</SID>", sid);
            }
            xmlSidsBuilder.Append("</SIDs>");
            return xmlSidsBuilder.ToString();
        }

        public static string IdsToXml(this IEnumerable<Guid> ids)
        {
            if (ids == null)
            {
                throw new ArgumentNullException("ids");
            }
            var xmlIdsBuilder = new StringBuilder("<Ids>");
            foreach (var id in ids)
            {
                // Guids use the default hyphenated form without braces.
                xmlIdsBuilder.AppendFormat(CultureInfo.InvariantCulture, "<Id>{0}</Id>", id.ToString());
            }
            xmlIdsBuilder.Append("</Ids>");
            return xmlIdsBuilder.ToString();
        }

        public static string IdsToXml(this IEnumerable<string> ids)
        {
            if (ids == null)
            {
                throw new ArgumentNullException("ids");
            }
            var xmlIdsBuilder = "<Ids>";
            foreach (var id in ids)
            {
                // Produces the same shape as the Guid overload; a null element gives an empty
                // <Id></Id>.
                xmlIdsBuilder = $"{xmlIdsBuilder}<Id>{id}</Id>"; 
            }

            xmlIdsBuilder = $"{xmlIdsBuilder}</Ids>";
            return xmlIdsBuilder;
        }
    }
}
