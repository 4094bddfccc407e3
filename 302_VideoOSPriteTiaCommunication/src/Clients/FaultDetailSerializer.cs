/*
 * Reads a SOAP 1.2 fault body into a FaultException<string> and works only in the read direction,
 * since IsStartObject and every write member throw NotSupportedException. ReadObject loads the
 * body into an XmlDocument and registers the SOAP 1.2 envelope and ONVIF error namespaces under
 * fixed prefixes. It then passes the Code and Reason elements to ReadFaultCode and
 * ReadFaultReason.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.Xml;

namespace VideoOS.PriteTia.Communication.Clients
{
	internal class FaultDetailSerializer : XmlObjectSerializer
	{
		public override bool IsStartObject(XmlDictionaryReader reader)
		{
			throw new System.NotSupportedException();
		}

		public override void WriteEndObject(XmlDictionaryWriter writer)
		{
			throw new System.NotSupportedException();
		}

		public override void WriteObjectContent(XmlDictionaryWriter writer, object graph)
		{
			throw new System.NotSupportedException();
		}

		public override void WriteStartObject(XmlDictionaryWriter writer, object graph)
		{
			throw new System.NotSupportedException();
		}

		private static FaultCode ReadFaultCode(XmlNode node, XmlNamespaceManager nsmgr)
		{
			if (node != null)
			{
				XmlNode value = node.SelectSingleNode("SOAP-ENV:Value", nsmgr);

				if (value != null)
				{
					// Subcodes are read by recursion, and the chain ends with null where a Subcode
					// element or its Value is absent.
					FaultCode subCode = ReadFaultCode(node.SelectSingleNode("SOAP-ENV:Subcode", nsmgr), nsmgr);

					string text = value.InnerText;
					// A prefixed value such as ter:InvalidArgVal is split at the first colon. The
					// prefix is resolved through the manager built in ReadObject, so an
					// unregistered prefix keeps the local name without a namespace.
					int indexOfColon = text.IndexOf(':');
					if (indexOfColon != -1)
					{
						string @namespace = nsmgr.LookupNamespace(text.Substring(0, indexOfColon));
						if (@namespace != null)
							return new FaultCode(text.Substring(indexOfColon + 1), @namespace, subCode);

						return new FaultCode(text.Substring(indexOfColon + 1), subCode);
					}
					return new FaultCode(text, subCode);
				}
			}
			return null;
		}

		private static FaultReason ReadFaultReason(XmlNode node, XmlNamespaceManager nsmgr)
		{
			var text = new List<FaultReasonText>();
			if (node != null)
			{
				// Each Text element becomes one reason text and keeps its xml:lang language when
				// present.
				foreach (XmlNode n in node.SelectNodes("SOAP-ENV:Text", nsmgr))
				{
					XmlAttribute attribute = n.Attributes["xml:lang"];
					if (attribute != null)
						text.Add(new FaultReasonText(n.InnerText, attribute.Value));
					else
						text.Add(new FaultReasonText(n.InnerText));
				}
			}

			return new FaultReason(text);
		}

		public override object ReadObject(XmlDictionaryReader reader, bool verifyObjectName)
		{
			var xmlDoc = new XmlDocument();
			xmlDoc.Load(reader);

			XmlNamespaceManager nsmgr = new XmlNamespaceManager(xmlDoc.NameTable);
			nsmgr.AddNamespace("SOAP-ENV", "http://www.w3.org/2003/05/soap-envelope");
			nsmgr.AddNamespace("ter", "http://www.onvif.org/ver10/error");

			FaultCode faultCode = ReadFaultCode(xmlDoc.SelectSingleNode("SOAP-ENV:Fault/SOAP-ENV:Code", nsmgr), nsmgr);
			FaultReason faultReason = ReadFaultReason(xmlDoc.SelectSingleNode("SOAP-ENV:Fault/SOAP-ENV:Reason", nsmgr), nsmgr);
			// The detail is taken only from a Text element directly under Detail.
			XmlNode detailNode = xmlDoc.SelectSingleNode("SOAP-ENV:Fault/SOAP-ENV:Detail/SOAP-ENV:Text", nsmgr);
			// A missing detail yields an empty string rather than null.
			string detailText = detailNode != null ? detailNode.InnerText : string.Empty;

			return new FaultException<string>(detailText, faultReason, faultCode);
		}
	}
}
