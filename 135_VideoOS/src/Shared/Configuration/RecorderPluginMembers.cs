using System;
using System.Data;
using System.Collections;

namespace VideoOS.Shared.Configuration
{
	/// <summary>
	/// Summary description for RecorderPluginMembers.
	/// </summary>
	public class RecorderPluginMembers : MembersBase
	{
		private ConfigurationManager _manager;
		private DataSet.ConfigurationDataSet.RecorderPluginRecorderDataTable _table;
		private Recorder _recorder;

		public RecorderPluginMembers(ConfigurationManager manager, Recorder recorder)
		{
			_manager = manager;
			_table = _manager.Dataset.RecorderPluginRecorder;
			_recorder = recorder;
		}

		/// <summary>
		/// Builds a DataView based dictionary which allows the user to walk a collection of RecorderPlugins.
		/// </summary>
		protected override Hashtable BuildDictionary()
		{
			Hashtable h = new Hashtable();
			// Build a dataview to allow searching based on the row index
			DataView dv = new DataView(_table);
			// Only link rows for this recorder are included, matched by the id as a string.
			string filter = "IDRecorder='" + _recorder.ID.ToString() + "'";
			dv.RowFilter = filter;
			foreach (DataRowView drv in dv)
			{
				DataSet.ConfigurationDataSet.RecorderPluginRecorderRow row = (DataSet.ConfigurationDataSet.RecorderPluginRecorderRow)drv.Row;
				RecorderPlugin recorderPlugin = _manager.RecorderPlugins[new Guid(row.IDRecorderPlugin)];
				// Links naming a plugin that is not found are skipped, so the count can be lower
				// than the number of link rows.
				if (recorderPlugin != null)
					h.Add(recorderPlugin.ID, recorderPlugin);
			}
			return h;
		}

		/// <summary>
		/// Sorted by name.
		/// </summary>
		public ICollection ValuesByName
		{
			get
			{
				// Sort uses the collection comparer, which orders by display sort key; the summary
				// says this is by name.
				return Sort(BuildDictionary().Values); ;
			}
		}

		/// <summary>
		/// Creates new relation between this recorder object and a recorder plugin object. If the tables RecorderPluginRecorder already have an entry
		/// it will not create a new row.
		/// </summary>
		/// <param name="recorderPlugin">Recorder plugin object</param>
		public void Add(RecorderPlugin recorderPlugin)
		{
			DataSet.ConfigurationDataSet.RecorderPluginRecorderRow recorderPluginRecorderRow = _table.FindByIDRecorderPluginIDRecorder(
				recorderPlugin.ID.ToString(),
				_recorder.ID.ToString()
			);
			// An existing link is left in place, so adding twice creates no duplicate row.
			if(recorderPluginRecorderRow==null)
			{
				_table.AddRecorderPluginRecorderRow(DateTime.UtcNow, 
					recorderPlugin.ID.ToString(),
					_recorder.ID.ToString());
			}
		}
		/// <summary>
		/// Check if this Recorder has relation with a recorder plugin object (Key by ID).
		/// </summary>
		/// <param name="recorderPlugin">Recorder plugin object</param>
		/// <returns>True, if this recorder have relation with the object being checked for, otherwise false.</returns>
		public bool Contains(RecorderPlugin recorderPlugin)
		{
			// Contains goes through the dictionary, so links to plugins that cannot be found
			// report false even when a link row exists.
			return BuildDictionary().ContainsKey(recorderPlugin.ID);
		}
		/// <summary>
		/// Check if this Recorder has relation with a recorder plugin object (Key by ID).
		/// </summary>
		/// <param name="IDRecorderPlugin">Recorder plugin object ID.</param>
		/// <returns>True, if this recorder have relation with the object being checked for, otherwise false.</returns>
		public bool Contains(Guid IDRecorderPlugin)
		{
			return BuildDictionary().ContainsKey(IDRecorderPlugin);
		}

		/// <summary>
		/// Removes relation between this recorder object and the given recorder plugin object.
		/// </summary>
		/// <param name="recorderPlugin">Recorder plugin object.</param>
		public void Remove(RecorderPlugin recorderPlugin)
		{
			// Find the corresponding row
			DataSet.ConfigurationDataSet.RecorderPluginRecorderRow recorderPluginRecorderRow = _table.FindByIDRecorderPluginIDRecorder(
				recorderPlugin.ID.ToString(), 
				_recorder.ID.ToString()
				);
			// Removing a plugin that is not linked does nothing.
			if(recorderPluginRecorderRow==null)
				return;
			recorderPluginRecorderRow.Delete();
		}
		/// <summary>
		/// Removes all relations to recorder plugin objects.
		/// </summary>
		public void Clear()
		{
			// Values builds its own dictionary again, so this first call has no effect on the
			// loop.
			BuildDictionary();
			// Values is a snapshot taken before the loop, so deleting link rows inside it is
			// allowed.
			foreach(RecorderPlugin recorderPlugin in Values)
			{
				Remove(recorderPlugin);
			}
		}
	}
}
