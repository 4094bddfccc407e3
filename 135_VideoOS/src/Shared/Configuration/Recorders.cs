/*
 * Typed collection of recorders over the dataset's Recorders table, with the manager's recorder
 * groups passed to the base class. Add writes a new row, and GetInstance turns a Recorders row
 * into a Recorder bound to the same manager.
 */
using System;
using System.Data;

namespace VideoOS.Shared.Configuration
{
	/// <summary>
	/// Summary description for Recorders.
	/// </summary>
	public class Recorders : CollectionBase
	{
		public Recorders(ConfigurationManager manager)
			:base(manager, manager.Dataset.Recorders, manager.RecorderGroups)
		{
		}

		#region CollectionBase Members

		new public Recorder this[Guid ID]
		{
			get{ return base[ID] as Recorder; }
		}

		public Recorder Add(Guid IDRecorder, string displayName, string hostName, Uri webServerUri, string webServerUriConfigurationXml, 
			string description, string scanRanges, string timeZoneName)
		{

			// A new recorder is stored as enabled and stamped with the current UTC time.
			// webServerUri must not be null, because its AbsoluteUri is read.
			return base.Add(_configurationManager.Dataset.Recorders.AddRecordersRow(DateTime.UtcNow, IDRecorder.ToString(),
				hostName,
				true,
				displayName,
				webServerUri.AbsoluteUri,
				webServerUriConfigurationXml,
				description,scanRanges,timeZoneName)) as Recorder;
		}

		public override VideoOS.Shared.Configuration.IConfigurationItem GetInstance(DataRow row)
		{
			return new Recorder(_configurationManager, row as DataSet.ConfigurationDataSet.RecordersRow);
		}

		public override void Remove(Guid IDRecorder)
		{
			base.Remove (IDRecorder);
		}
		#endregion
	}
}
