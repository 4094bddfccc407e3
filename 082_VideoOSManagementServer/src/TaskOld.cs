/*
 * Wraps recording-storage encryption enable and disable requests for callers that still expect the
 * older "TaskInfo" data-contract shape. Each static entry point forwards its arguments unchanged
 * to the matching `Task` method, then copies every returned `Task` into a new `TaskOld`, in input
 * order. `AsyncStatus` and `KeyValue` are the nested data contracts carried inside each `TaskOld`.
 * Only members marked `[DataMember]` are serialized.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using VideoOS.Management.Common;
using VideoOS.Management.Server.Log;
using VideoOS.Management.Server.Properties;
using VideoOS.Utilities.Database;
namespace VideoOS.Management.Server;

/// <summary>
/// The contract `Name` and `Namespace` fix the serialized identity, so renaming the C# class leaves
/// the wire format intact, but editing either attribute value changes it.
/// </summary>
[DataContract(Name = "TaskInfo", Namespace = "http://schemas.datacontract.org/2008/06/VideoOS.Management.Objects")]
internal sealed class TaskOld
{
		[DataMember]
		public string Id
		{
			get;
			set;
		}

		[DataMember]
		public string Type
		{
			get;
			set;
		}

		[DataMember]
		public string Target
		{
			get;
			set;
		}

		[DataMember]
		public string Information
		{
			get;
			set;
		}

		[DataMember]
		public AsyncStatus AsyncStatus
		{
			get;
			set;
		}

		[DataMember]
		public string AsyncOperation
		{
			get;
			set;
		}

		[DataMember]
		public DateTime StartTime
		{
			get;
			set;
		}

		[DataMember]
		public DateTime EndTime
		{
			get;
			set;
		}

		[DataMember]
		public int PercentCompleted
		{
			get;
			set;
		}

		[DataMember]
		public KeyValue[] TaskProperties
		{
			get;
			set;
		}

		/// <summary>
		/// This property has no `[DataMember]`, so it is never serialized, and `ConvertToTaskOld`
		/// never sets it.
		/// </summary>
		public string DataA
		{
			get;
			set;
		}

		/// <summary>
		/// Both wrappers add no validation or permission checks of their own; whatever `Task` does
		/// or throws passes straight through before conversion.
		/// </summary>
		internal static TaskOld[] EnableRecordingStorageEncryption(IGeminiRequestContext requestContext, string recordingStorageId, EncryptionMethod encryptionMethod, string password)
		{
			return ConvertToTaskOlds(Task.EnableRecordingStorageEncryption(requestContext, recordingStorageId, encryptionMethod, password));
		}

		internal static TaskOld[] DisableRecordingStorageEncryption(IGeminiRequestContext requestContext, string recordingStorageId, string password)
		{
			return ConvertToTaskOlds(Task.DisableRecordingStorageEncryption(requestContext, recordingStorageId, password));
		}

		/// <summary>
		/// `AsyncStatus` is rebuilt as a fresh object with only its two fields, so the result
		/// shares no status object with the source task. `Type` is taken from `TypeDb`. `ToArray`
		/// is LINQ's, so a null `TaskProperties` throws `ArgumentNullException`.
		/// </summary>
		private static TaskOld ConvertToTaskOld(Task task)
		{
			return new TaskOld
			{
				Id = task.Id,
				Type = task.TypeDb,
				Target = task.Target,
				Information = task.Information,
				AsyncStatus = new AsyncStatus
				{
					ExceptionStatus = task.AsyncStatus.ExceptionStatus,
					LastException = task.AsyncStatus.LastException
				},
				AsyncOperation = task.AsyncOperation,
				StartTime = task.StartTime,
				EndTime = task.EndTime,
				PercentCompleted = task.PercentCompleted,
				TaskProperties = task.TaskProperties.ToArray()
			};
		}

		/// <summary>
		/// Keeps input order, one output per input; an empty array yields an empty array, and a
		/// null array throws on the `foreach`.
		/// </summary>
		private static TaskOld[] ConvertToTaskOlds(Task[] tasks)
		{
			List<TaskOld> list = new List<TaskOld>();
			Task[] array = tasks;
			foreach (Task task in array)
			{
				list.Add(ConvertToTaskOld(task));
			}
			return list.ToArray();
		}
	}

	[DataContract(Name = "AsyncStatusInfo", Namespace = "http://schemas.datacontract.org/2008/06/VideoOS.Management.Objects")]
	public sealed class AsyncStatus
	{
		[DataMember]
		public string LastException
		{
			get;
			set;
		}

		[DataMember]
		public ExceptionStatus ExceptionStatus
		{
			get;
			set;
		}
	}

	[DataContract(Name = "KeyValueInfo", Namespace = "http://schemas.datacontract.org/2008/06/VideoOS.Management.Objects")]
	public sealed class KeyValue
	{
		[DataMember]
		public string Key
		{
			get;
			set;
		}

		[DataMember]
		public string Value
		{
			get;
			set;
		}

		[DataMember]
		public string Type
		{
			get;
			set;
		}
	}
