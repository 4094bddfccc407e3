using System;
using System.Drawing;

using VideoOS.Central.ClientControl.Shared;
using VideoOS.Central.Shared.Alarm;

namespace VideoOS.Central.ClientControl.Controls.Alarm
{
	/// <summary>
	/// An alarm as a row of the alarm grid: Id, Server, Source, Alarm, Type, Date, State, Owner,
	/// Priority, in the order of the grid's column headings; coloured by its priority.
	/// </summary>
	internal class AlarmDisplayGridItem : IDisplayGridItem
	{
		private readonly AlarmInfo _alarmInfo;

		internal AlarmDisplayGridItem(AlarmInfo alarmInfo)
		{
			_alarmInfo = alarmInfo;
		}

		internal AlarmInfo AlarmInfo
		{
			get { return _alarmInfo; }
		}

		private static SharedGUIdata SharedGUIdata
		{
			get { return EnvContainer.Instance.sharedGUIdata; }
		}

		public long GetKey()
		{
			return _alarmInfo.key;
		}

		public object Field(int column)
		{
			switch (column)
			{
				case 0: return _alarmInfo.key;
				case 1: return _alarmInfo.server ?? "";
				case 2: return _alarmInfo.cameraId ?? "";
				case 3: return _alarmInfo.text ?? "";
				case 4: return _alarmInfo.alarmId ?? "";
				case 5: return new DateTime(_alarmInfo.ticks);
				case 6: return SharedGUIdata.GetStateText(_alarmInfo.state);
				case 7: return _alarmInfo.owner ?? "";
				case 8: return (long)_alarmInfo.priority;
				default: return "";
			}
		}

		public Color BackColor()
		{
			return SharedGUIdata.PriorityDefinition.PriorityColor(_alarmInfo.priority);
		}

		/// <summary>
		/// The grid's selection criteria: -1 camera or server ("cameraId = 'x' OR guid = 'g' OR
		/// host = 'h'"), -2 states ("state = 'text' OR ...") or a node of the alarm tree (a state
		/// name or a priority number), -3 and -4 the first and last time (ticks).
		/// </summary>
		public bool Compare(int criterion, string value)
		{
			switch (criterion)
			{
				case -1:
				case -2:
					if (value.IndexOf(" = '", StringComparison.Ordinal) < 0)
						return value == _alarmInfo.state.ToString() || value == _alarmInfo.priority.ToString();
					foreach (string term in value.Split(new string[] { " OR " }, StringSplitOptions.None))
					{
						int eq = term.IndexOf(" = '", StringComparison.Ordinal);
						if (eq < 0 || !term.EndsWith("'"))
							continue;
						string name = term.Substring(0, eq);
						string v = term.Substring(eq + 4, term.Length - eq - 5).Replace("''", "'");
						if (v == Column(name))
							return true;
					}
					return false;
				case -3:
					return _alarmInfo.ticks >= Convert.ToInt64(value);
				case -4:
					return _alarmInfo.ticks <= Convert.ToInt64(value);
				default:
					return true;
			}
		}

		private string Column(string name)
		{
			switch (name)
			{
				case "state": return SharedGUIdata.GetStateText(_alarmInfo.state);
				case "cameraId": return _alarmInfo.cameraId;
				case "guid": return _alarmInfo.serverGuid.ToString();
				case "host": return _alarmInfo.server;
				case "owner": return _alarmInfo.owner;
				default: return null;
			}
		}
	}
}
