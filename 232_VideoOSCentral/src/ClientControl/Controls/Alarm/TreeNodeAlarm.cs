/*
 * Tree node for one alarm state whose text is the name followed by a count in parentheses: name
 * "X" with count 3 shows "X (3)".
 */
using System;
using System.Windows.Forms;

using VideoOS.Central.Shared.Alarm;

namespace VideoOS.Central.ClientControl.Controls.Alarm
{
	internal class TreeNodeAlarm : TreeNode
	{
		internal TreeNodeAlarm(String name, int count, int iconIndex, AlarmInfo.stateEnum stateValue):base(name + " (" + count + ")", iconIndex, iconIndex)
		{
			_name = name;
			_count = count;
			_stateValue = stateValue;
		}

		internal int Count
		{
			get{return _count;}
			// Rebuilds the text from the stored name and greys the node when the count is 0; the
			// constructor sets the text but not the colour.
			set
			{
				_count = value;
				Text = _name + " (" + _count + ")";
				if (_count == 0) 
					ForeColor = System.Drawing.Color.Gray;
				else
					ForeColor = System.Drawing.Color.Black;
			}
		}

		internal AlarmInfo.stateEnum StateValue
		{
			get{return _stateValue;}
		}

		private int _count = 0;
		private AlarmInfo.stateEnum _stateValue;
		private string _name = "";
	}
}
