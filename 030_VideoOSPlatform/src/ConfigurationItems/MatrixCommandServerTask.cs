/*
 * Wraps a matrix command task: the command type is a plain string property, and the camera list is
 * a lazily loaded observable collection whose every change is pushed straight back into the
 * wrapper. Execute runs the task by name and returns the result as a new ServerTask.
 */
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace VideoOS.Platform.ConfigurationItems
{
	///<summary>Matrix Command task</summary>
	[ExcludeFromCodeCoverage]
	public class MatrixCommandServerTask : ServerTask
	{
		/// <summary>
		/// Null until MatrixCameraList is first read; after that it holds the one collection handed
		/// to all callers.
		/// </summary>
		private ObservableCollection<string> _MatrixCameraList;

		internal MatrixCommandServerTask(Proxy.ConfigApi.ConfigurationApiItemWrapper paramWrapper) : base (paramWrapper)
		{
		}

		///<summary>Execute task MatrixCommand</summary>
		public ServerTask Execute()
		{
		    return new ServerTask(Wrapper.ExecuteMethod("MatrixCommand", null));
		}

		///<summary>Possible values for MatrixCommandType</summary>
		public Dictionary<string, string> MatrixCommandTypeValues
		{
			// Re-read from the wrapper on every access; nothing here caches the dictionary.
			get { return Wrapper.GetEnumValues("MatrixCommandType");}
		}

		///<summary>MatrixCommandType</summary>
		[SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
		public string MatrixCommandType
		{
			get
			{
				return Wrapper.GetPropertyValue("MatrixCommandType");
			}
			set
			{
				Wrapper.SetPropertyValue("MatrixCommandType", value);
				Wrapper.IsDirty = true;
			}
		}

		///<summary>MatrixCameraList</summary>
		[SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
		public ObservableCollection<string> MatrixCameraList
		{
			get
			{
				// The event handler is attached only when the cache is first filled, so it is
				// hooked once per instance and every later change to the same collection reaches
				// it.
				if (_MatrixCameraList == null)
				{
					_MatrixCameraList = Wrapper.GetPropertyArrayString("MatrixCameraList");
					_MatrixCameraList.CollectionChanged += new System.Collections.Specialized.NotifyCollectionChangedEventHandler(_MatrixCameraList_CollectionChanged);
				}
				return _MatrixCameraList;
			}
		}

		private void _MatrixCameraList_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
		{
			// Writes the whole current list back on each add, remove, replace, move or reset, not
			// only the changed items.
			Wrapper.SetPropertyArrayString("MatrixCameraList", _MatrixCameraList);
		}

	} // End MatrixCommandServerTask
} // End namespace
