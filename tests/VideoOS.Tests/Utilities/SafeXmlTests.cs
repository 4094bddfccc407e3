/*
 * Checks that SafeXmlDocument.LoadXml parses an ordinary document, and throws XmlException instead
 * of resolving the entity when a DTD declares an external one.
 */
using System.Xml;
using VideoOS.Utilities.Xml;
using Xunit;

namespace VideoOS.Tests.Utilities
{
	public class SafeXmlTests
	{
		[Fact]
		public void PlainDocumentLoadsAndEntityFromDtdIsNotExpanded()
		{
			XmlDocument doc = SafeXmlDocument.LoadXml("<a><b>1</b></a>");
			Assert.Equal("1", doc.SelectSingleNode("/a/b").InnerText);

			string xxe = "<?xml version=\"1.0\"?><!DOCTYPE a [<!ENTITY x SYSTEM \"file:///etc/passwd\">]><a>&x;</a>";
			Assert.ThrowsAny<XmlException>(() => SafeXmlDocument.LoadXml(xxe));
		}
	}
}
