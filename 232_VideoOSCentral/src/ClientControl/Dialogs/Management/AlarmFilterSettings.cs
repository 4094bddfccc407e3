/*
 * Turns alarm filter choices into filter text. The plain properties build OR-joined clauses such
 * as state = 'x', with single quotes doubled by EscapeValue. The WithComma twins wrap each raw
 * value in commas instead and do no escaping. Both state filters return empty text when the shared
 * GUI data reports the alarm navigation tree, and the owner filter takes its name from that same
 * shared data. Callers set the fields first and then read the properties, which rebuild their text
 * on every read.
 */
using System;
using System.Collections;
using VideoOS.Central.ClientControl.Shared;
using VideoOS.Central.Shared.Info;

namespace VideoOS.Central.ClientControl.Dialogs.Management
{
	internal class AlarmFilterSettings
	{
        VideoOS.Central.ClientControl.Shared.SharedGUIdata sharedGUIdata;
        internal AlarmFilterSettings(VideoOS.Central.ClientControl.Shared.SharedGUIdata sharedGUIdata)
        {
            this.sharedGUIdata = sharedGUIdata;
        }

		internal ArrayList StateChoice;
        internal ArrayList serverNames;
		internal ArrayList serverGuids;
		internal ItemID CameraChoice;
		internal bool OwnChoice;
		internal long PeriodStartChoice;
		internal long PeriodEndChoice;
		private string other = "";

		/// <summary>
		/// Doubles single quotes so a value stays inside its quoted literal, e.g. it's becomes
		/// it''s; null becomes an empty string.
		/// </summary>
		private static string EscapeValue(string value)
		{
			if (value == null)
				return "";
			return value.Replace("'", "''");
		}

		internal string StateFilter
		{
			get
			{
                if (StateChoice == null || sharedGUIdata.AlarmNavigationTree)
					return "";

				string text = "";
				bool first = true;
				foreach (string state in StateChoice)
				{
					if (first)
						first = false;
					else
						text = text + " OR ";
					text = text + "state = '" + EscapeValue(state) + "'";
				}
				// An empty but non-null list still yields a clause on a fixed placeholder value,
				// so the state filter is not dropped; only a null list gives empty text.
				if (text == "")
					text = "state = 'XYZ'";
				return text;
			}
		}
		internal string StateFilterWithComma
		{
			get
			{
                if (StateChoice == null || sharedGUIdata.AlarmNavigationTree)
					return "";

				string text = "";
				foreach (string state in StateChoice)
				{
					// Each state is uppercased and comma-wrapped, so states a and b give ",A,,B,".
					text += "," + state.ToUpper() + ",";
				}
				if (text == "")
					text = ",XYZ,";
				return text;
			}
		}

		internal string CameraFilter
		{
			get
			{
				string text = "";
				string text2 = "";
				if (CameraChoice != null && CameraChoice.ID != "")
				{
					text = "cameraId = '" + EscapeValue(CameraChoice.ID) + "'";
				}
				if (serverGuids != null)
				{
					foreach (object somejedi in serverGuids)
					{
						string guidString = somejedi.ToString();
						if (text2.Length > 0)
							text2 = text2 + " OR ";
						text2 = text2 + "guid = '" + EscapeValue(guidString) + "'";
					}
                    // serverNames is enumerated only inside the serverGuids check, so it must be
                    // set whenever serverGuids is.
                    foreach (string host in serverNames)
                    {
                        if (text2.Length > 0)
                            text2 = text2 + " OR ";
                        text2 = text2 + "host = '" + EscapeValue(host) + "'";
                    }
				}
				// The camera clause and the server clauses are joined with OR; camera C plus one
				// guid G gives cameraId = 'C' OR guid = 'G'.
				if (text.Length > 0)
				{
					if (text2.Length > 0)
						return text + " OR " + text2;
					return text;
				}
				if (text2.Length > 0)
					return text2;
				return "";
			}
		}

		internal string CameraFilterWithComma
		{
			get
			{
				string text = "";
				string text2 = "";
				if (CameraChoice != null && CameraChoice.ID != "")
				{
					text = "," + CameraChoice.ID + ",";
				}
				if (serverGuids != null)
				{
					foreach (object somejedi in serverGuids)
					{
						string guidString = somejedi.ToString();
						text2 = text2 + "," + guidString + ",";
					}
                    foreach (string host in serverNames)
                    {
                        text2 = text2 + "," + host + ",";
                    }
				}
				if (text.Length > 0)
				{
					if (text2.Length > 0)
						return text + text2;
					return text;
				}
				if (text2.Length > 0)
					return text2;
				return "";
			}
		}

		internal string DateFilter
		{
			get
			{
				// Zero means no start bound; any other value is returned as its decimal text.
				if (PeriodStartChoice == 0)
					return "";
				else
					return PeriodStartChoice + "";
			}
		}

		internal string DateEndFilter
		{
			get
			{
				if (PeriodEndChoice == 0)
					return "";
				else
					return PeriodEndChoice + "";
			}
		}
		internal string OwnerFilter
		{
			get
			{
				if (OwnChoice == false)
					return "";
				else
                    return "owner = '" + EscapeValue(sharedGUIdata.DisplayName) + "'";
			}
		}

		internal string Other
		{
			get 
			{
				return  other;
			}
			set
			{
				other = value;
			}
		}
	}
}
