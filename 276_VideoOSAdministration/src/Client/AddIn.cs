using System;
using System.Collections;
using System.Diagnostics;
using System.Windows.Forms;
using VideoOS.Platform.Messaging;

namespace VideoOS.Administration.Client
{
	/// <summary>
	/// Class containing the information about an addin and keeping track of the control if it has been instantiated.
	/// </summary>
	public class AddIn
	{
		/// <summary>
		/// Registry shared by all AddIn objects, keyed by instance id. It also serves as the lock
		/// for every access to the registry and to _ctrl.
		/// </summary>
		private static Hashtable _instances = new Hashtable();

		private Guid _InstanceID;
		private string _AssemblyFilename;
		private string _Classname;
		private FrameworkUserControl _ctrl = null;

		/// <summary>
		/// Clear the internal state keeping track of instances
		/// </summary>
		public static void Clear()
		{
			_instances.Clear();
		}
	
		/// <summary>
		/// Return a collection of ID's and AddIn instances of instantiated controls
		/// </summary>
		public static Hashtable GetAddInsWithInstantiatedControls
		{
			get
			{
				lock (_instances)
				{
					// Returns a copy so callers can iterate without holding the lock while the
					// registry changes.
					Hashtable copy = new Hashtable();
					foreach (object obj in _instances.Values)
					{
						AddIn item = obj as AddIn;
						if (item.IsInstanceCreated)
						{
							copy.Add(item.InstanceId, item);
						}
					}
					return copy;
				}
			}
		}

		/// <summary>
		/// Remove an instance from the list to allow it to be deleted
		/// </summary>
		/// <param name="instanceId">The instance Id</param>
		public static void RemoveInstance(Guid instanceId)
		{
			lock (_instances)
			{
				_instances.Remove(instanceId);
			}
		}

		/// <summary>
		/// Constructor for this class
		/// </summary>
		/// <param name="instanceID">The id</param>
		/// <param name="assemblyFileName">Name of the assembly</param>
		/// <param name="className">Name of the class</param>
		public AddIn(Guid instanceID, string assemblyFileName, string className)
		{
			_InstanceID = instanceID;
			_AssemblyFilename = assemblyFileName;
			_Classname = className;
		}

		/// <summary>
		/// Clone this object
		/// </summary>
		/// <returns></returns>
		public AddIn Clone()
		{
			return new AddIn(_InstanceID, _AssemblyFilename, _Classname);
		}

		/// <summary>
		/// Create an instance of the control
		/// </summary>
		/// <returns>An instance of the control</returns>
		public FrameworkUserControl CreateInstance()
		{
			// Each call loads the class from the assembly file and creates a new control,
			// replacing _ctrl. The registry keeps the first AddIn stored under an id, so a clone
			// with the same id does not replace it.
			lock (_instances)
			{
				//Create an instance of the control and return the reference to the object
				FrameworkUserControl fuc = (FrameworkUserControl)Activator.CreateInstanceFrom(_AssemblyFilename, _Classname).Unwrap();
				_ctrl = fuc;
				if (!_instances.ContainsKey(_InstanceID))
				{
					_instances.Add(_InstanceID, this);
				}
				return fuc;
			}
		}

		/// <summary>
		/// Dispose the instance of the control
		/// </summary>
		/// <param name="ctrl">The control to delete</param>
		/// <returns>True if control was found and deleted</returns>
		public static bool DisposeInstance(FrameworkUserControl ctrl)
		{
			bool found = false;
			lock (_instances)
			{
				// Guid.Empty means not found, so a control registered under an empty id can never
				// be disposed through this method.
				Guid instanceId = Guid.Empty;
				//find the control
				foreach (AddIn item in _instances.Values)
				{
					// Matches by reference, not by type.
					if (item.Instance == ctrl) // found it
					{
						instanceId = item.InstanceId;
						break;
					}
				}

				if (instanceId != Guid.Empty)
				{
					((AddIn)_instances[instanceId]).DisposeCtrl();
					found = true;
				}
			}
			return found;
		}

		/// <summary>
		/// Get the last registered addin of the given class name that has an instantiated control
		/// </summary>
		/// <param name="typeName">Classname of the control</param>
		public static AddIn GetInstanceOfTypeName(string typeName)
		{
			AddIn ret = null;
			lock (_instances)
			{
				// The loop keeps the last match. Hashtable order is undefined, so with several
				// matching add-ins the one returned is unspecified.
				foreach (AddIn item in _instances.Values)
				{
					if (item.ClassName == typeName &&
						item.IsInstanceCreated)
					{
						ret = item;
					}
				}
			}
			return ret;
		}

		/// <summary>
		/// Delete the instance of the control
		/// </summary>
		public void DeleteInstance()
		{
			// The control is disposed only while this id is registered. _ctrl is cleared in every
			// case.
			lock (_instances)
			{
				if (_instances.ContainsKey(_InstanceID))
				{
					if (_ctrl != null)
					{
						_ctrl.Dispose();
					}
					_instances.Remove(_InstanceID);
				}
			}
			_ctrl = null;
		}

		/// <summary>
		/// Returns true if this DLL has any instances in memory
		/// </summary>
		public bool IsInstanceCreated
		{
			get
			{
				// A clone with the same instance id picks up, and from then on keeps, the control
				// of the AddIn registered under that id.
				if (_ctrl == null)
				{
					lock (_instances)
					{
						if (_instances.ContainsKey(_InstanceID))
						{
							_ctrl = ((AddIn)_instances[_InstanceID]).Instance;
						}
					}
				}
				return _ctrl != null;
			}
		}

		/// <summary>
		/// Dispose this instance
		/// </summary>
		private void DisposeCtrl()
		{
			_ctrl.Dispose();
			_ctrl = null;
		}

		/// <summary>
		/// Get the instance of a created control
		/// </summary>
		public FrameworkUserControl Instance
		{
			[DebuggerStepThrough]
			get { return _ctrl; }
		}

		/// <summary>
		/// The ID of the running instance
		/// </summary>
		public Guid InstanceId
		{
			[DebuggerStepThrough]
			get { return _InstanceID; }
			[DebuggerStepThrough]
			set { _InstanceID = value; }
		}

		/// <summary>
		/// Get the name of the class
		/// </summary>
		public string ClassName
		{
			[DebuggerStepThrough]
			get { return _Classname; }
		}

		/// <summary>
		/// Get the name of the assembly file
		/// </summary>
		public string AssemblyFileName
		{
			[DebuggerStepThrough]
			get { return _AssemblyFilename; }
		}
	}
}
