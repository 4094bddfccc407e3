using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml;

namespace VideoOS.Platform.Live
{
	/// <summary>
	/// Heldere Status
	/// </summary>
	public class LiveSourceStatus
	{
		private readonly Dictionary<int, string> _currectStatus = new Dictionary<int, string>();

		/// <summary>
		/// Create Live Status with initial parameter
		/// </summary>
		/// <param name="liveStatus"></param>
		public LiveSourceStatus(string liveStatus)
		{
			if (String.IsNullOrEmpty(liveStatus))
				return;

			//0 = not active = no frame received in a while
			//1 = AckFrame flag received = online
			//2 = AckMotion flag received = motion
			//3 = recording is active for this camera
			//100 = client media stream active, is the live video fetched active

			//XmlDocument is not thread safe. Create a new object or lock
			try
			{
				// A new document per call avoids sharing one XmlDocument between threads.
				XmlDocument doc = new XmlDocument();
				doc.LoadXml(liveStatus);
				XmlNodeList documentNodes = doc.SelectNodes("livepackage/status/statusitem");
				if (documentNodes != null)
				{
					foreach (XmlNode node in documentNodes)
					{
						string key = node.Attributes["id"].InnerText;
						string value = node.Attributes["value"].InnerText;
						int keyNumber = 0;

						// A non-numeric id parses as 0, and a repeated id keeps the last value.
						int.TryParse(key, out keyNumber);

						_currectStatus[keyNumber] = value;
					}
				}
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Keys of this status
		/// </summary>
		public Collection<int> Keys
		{
			get { return new Collection<int>(_currectStatus.Keys.ToArray()); }
		}

		/// <summary>
		/// Value of Status
		/// </summary>
		/// <param name="key"></param>
		/// <returns></returns>
		public string Value(int key)
		{
			if (_currectStatus.Keys.Contains(key))
				return _currectStatus[key];
			// An unknown key gives "", which UpdateStatus treats as neither set nor cleared.
			return "";
		}
	}
}
