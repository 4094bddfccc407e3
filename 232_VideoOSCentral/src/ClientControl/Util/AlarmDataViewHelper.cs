using VideoOS.Central.ClientControl.Connection;
using VideoOS.Central.ClientControl.Shared;
using VideoOS.Central.Shared.Alarm;
using VideoOS.Central.Shared.Info;
using VideoOS.Central.Shared.Command;
using System.Windows.Forms;
using VideoOS.Central.ClientControl.Controls.Alarm;
using VideoOS.Central.ClientControl.Controls;
using System.Collections.Generic;
using VideoOS.Central.ClientControl.Manager;
namespace VideoOS.Central.ClientControl.Util
{
	/// <summary>
	/// I help removing and looking up alarms in the alarm display grid.
	/// </summary>
	class AlarmDataViewHelper
	{
		internal void setBaseReferences(ServerData serverData, SharedGUIdata sharedGUIdata)
		{
		}

		/// <summary>
		/// Removes the Alarm from display in the ResultList AND the underlying dataStructures depending on 
		/// the given state.
		/// </summary>
		/// <param name="stateEnum">The state to remove.</param>
		/// <param name="state">The state name.</param>
		/// <param name="displayGridControl">The display grid control.</param>
        internal void RemoveAlarmWithState(AlarmInfo.stateEnum stateEnum, string state, VideoOS.Central.ClientControl.Controls.Alarm.DisplayGridControl displayGridControl)
        {
            int i = 0;
            //Select all items in resultList (Controls.DisplayAlarm.AlarmGridItem)
            AlarmDisplayGridItem ad = null;    // Display controls.Alarm.DisplayAlarm item
            AlarmInfo a = null;                 // DataStructure held in serverData

            List<long> removeList = new List<long>();

            // Items(i) is read until it returns null, which ends the scan.
            do
            {
                ad = (AlarmDisplayGridItem)displayGridControl.Items(i++);
                if (ad != null)
                {
                    a = ad.AlarmInfo;
                    // Keys are collected first so that removals cannot shift indices while the
                    // grid is still being scanned.
                    if (a.state == stateEnum)
                    {
                        removeList.Add(a.key);
                    }
                }
            } while (ad != null);

            // Above 100 keys, the batch path is used and the grid is refreshed once at the end,
            // not after each removal.
            if (removeList.Count > 100)
            {
                displayGridControl.RemoveAllInView();
                foreach (long key in removeList)
                {
                    displayGridControl.Remove(key);
                }
                displayGridControl.RefreshDisplay();
            }
            else
            {
                foreach (long key in removeList)
                {
                    displayGridControl.Remove(key);
                }
            }
        }

		/// <summary>
		/// Removes the Alarms from display in the ResultList AND the underlying dataStructures with states
		/// not currently selected in the loadFilter
		/// </summary>
		internal void RemoveUnselectedAlarms(VideoOS.Central.ClientControl.Controls.Alarm.DisplayGridControl displayGridControl)
		{
			//Select all items in resultList (Controls.DisplayAlarm.AlarmGridItem)
			int i = 0;
            AlarmDisplayGridItem ad = null;    // Display controls.Alarm.DisplayAlarm item
            AlarmInfo a = null;                                 // DataStructure held in serverData
            List<long> removeList = new List<long>();
            do
            {
                ad = (AlarmDisplayGridItem)displayGridControl.Items(i++);
                if (ad != null)
                {
                    a = ad.AlarmInfo;
                    // Keys are collected first so that removals cannot shift indices while the
                    // grid is still being scanned.
                    if (!ServerData.getInstance().loadFilter.Selected(a.ticks, a.state)) removeList.Add(a.key);
                }
            } while (ad != null);
            foreach (long key in removeList)
            {
                displayGridControl.Remove(key);
            }
		}

		/// <summary>
		/// Finds the maximum ID for an item in alarm data.
		/// </summary>
		/// <param name="displayGridControl">The display grid control.</param>
		/// <param name="itemID">The item ID.</param>
		/// <returns>The highest alarm key for the item, or 0 if none.</returns>
		internal long FindMaxIdForItem(VideoOS.Central.ClientControl.Controls.Alarm.DisplayGridControl displayGridControl, ItemID itemID)
		{
			int i = 0;
            AlarmDisplayGridItem ad = null;    // Display controls.Alarm.DisplayAlarm item
            AlarmInfo a = null;                                 // DataStructure held in serverData
            long cur = 0;
			do
			{
                ad = (AlarmDisplayGridItem)displayGridControl.Items(i++);
                if (ad != null)
                {
                    a = ad.AlarmInfo;
                    // Only keys above 0 count, so 0 is returned when the item has no alarm in the
                    // grid.
                    if (a.cameraId == itemID.ID && a.key > cur) cur = a.key;
                }
            } while (ad != null);
			return cur;
		}
	}
}
