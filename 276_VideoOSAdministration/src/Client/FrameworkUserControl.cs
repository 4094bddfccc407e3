using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

namespace VideoOS.Administration.Client
{
	/// <summary>
	/// This class is the application specific extension to the
	/// System.Windows.Forms.UserControl
	/// The purpose for this class is to provide common functionality required
	/// for all plugins regardless of their purpose.
	/// It has support for:
	///  - initialization and deinitialization;
	///  - activation and deactivation;
	///  - setting dirty states;
	///  - change notifications of dirty states;
	///  - saving, undo and after save code
	///  
	/// This class is tightly coupled to the domain of administratively written
	/// applications.
	/// The NavigationItem class is another component of the framework.
	/// 
	/// The framework follows the MVC (Model, View, Controller).
	/// 
	/// The FrameworkUserControl is the top of the View aspect of the MVC
	/// </summary>
	public partial class FrameworkUserControl : UserControl, IFrameworkUserControl, IPersistable
	{
		#region Private & Protected content/properties
		/// <summary>
		/// States of the FrameworkUserControl
		/// </summary>
		public enum ControlState
		{
			/// <summary>
			/// Allowed transitions: NotInitialized to Initialized; Initialized to
			/// InitializedAndActive or Deinitialized; InitializedAndActive to Initialized or
			/// Deinitialized; Deinitialized to NotInitialized or Initialized.
			/// </summary>
			NotInitialized,	//In process or pennding initialization
			Initialized,	//Initialized
			InitializedAndActive, // Active
			Deinitialized,	//After deinitialization
			// A state that the admin add-in (080) tests for; nothing in this version sets it.
			ReadOnly
		}
		public ControlState State { get; private set; }

		/// <summary>
		/// Gets the master of the application.
		/// Is set when Init is called and cleared (null) when Deinit is called.
		/// </summary>
		public App App { get; private set; }

		/// <summary>
		/// Gets the NavigationItem that this UserControl is a view for.
		/// Is set when Activate is called.
		/// </summary>
		public NavigationItem Item { get; private set; }

		/// <summary>
		/// Gets the Form that this UserControl is part of.
		/// Is set when Init is called and cleared (null) when Deinit is called.
		/// </summary>
		public Form Form { get; private set; }

		/// <summary>
		/// Gets the ImageList that this UserControl uses.
		/// Is set when Init is called.
		/// </summary>
		public ImageList ImageList { get; private set; }

		/// <summary>
		/// Gets if the UserControl has unsaved data.
		/// It can be set true using SetDirty() and reseted to false by ClearDirty(), after a save or undo.
		/// </summary>
		public bool IsDirty { get; private set; }

		/// <summary>
		/// Emitted when a dirty state takes action (ex. SetDirty)
		/// </summary>
		public event DirtyEventHandler DirtyEvent;

		/// <summary>
		/// Emitted by a SaveChanges-request
		/// </summary>
		public event SaveChangesEventHandler SaveChangesEvent;

		/// <summary>
		/// Emitted by a UndoChanges-request
		/// </summary>
		public event UndoChangesEventHandler UndoChangesEvent;

		/// <summary>
		/// Emitted after a save have been performed (AfterSave)
		/// </summary>
		public event AfterSaveEventHandler AfterSaveEvent;

		/// <summary>
		/// Set the User Control to dirty and emits the DirtyEvent
		/// </summary>
		/// <param name="sender">Sender of the event</param>
		/// <param name="e">Arguments to the event</param>
		protected void SetDirty(object sender, EventArgs e)
		{
			// Handlers run before IsDirty is set, so inside a handler IsDirty still holds the
			// previous value.
			if (DirtyEvent != null)
				DirtyEvent(sender, e);
			IsDirty = true;
		}

		/// <summary>
		/// Set the User Control to dirty
		/// </summary>
		protected void SetDirty()
		{
			SetDirty(null, null);
		}

		/// <summary>
		/// Saves the changes done of the control.
		/// DirtyState is cleared if the changes are saved and confirmed
		/// It emits the SaveChangesEvent with the response as a delegate
		/// The to this actual implementation connected subscribers is called synchronously
		/// </summary>
		/// <param name="sender">Sender of the save request</param>
		/// <param name="e">Arguments to the save request</param>
		/// <returns>True if the state of the control is clean For instance if it has been saved.
		/// Otherwise False </returns>
		protected bool SaveChanges(object sender, SaveChangesEventArgs e)
		{
			// Any result other than Cancel clears the dirty flag and returns true. With no
			// subscriber, or one that leaves ButtonPressed at None, the save counts as done.
			if (null == e)
				throw new ArgumentNullException("e");

			if (SaveChangesEvent != null)
				SaveChangesEvent(sender, e);
			if (e.ButtonPressed != DialogResult.Cancel)
			{
				IsDirty = false;
				return true;
			}
			else
				return false;
		}

		/// <summary>
		/// Saves the changes done of the control.
		/// DirtyState is cleared if the changes are saved and confirmed
		/// It emits the SaveChangesEvent with the response as a delegate
		/// The to this actual implementation connected subscribers is called synchronously
		/// </summary>
		/// <param name="deletingCurrent">Are we deleting the current view? Parameter is passed on in the SaveChangesEventArgs</param>
		/// <returns>True if the state of the control is clean For instance either it has been saved or if it wasn't dirty in the first place.
		/// Otherwise False </returns>
		protected bool SaveChanges(bool deletingCurrent)
		{
			// Asks without confirmation and without a cancel option; only deletingCurrent is
			// passed through.
			return SaveChanges(this, new SaveChangesEventArgs(false, false, deletingCurrent));
		}

		/// <summary>
		/// Save the changes done of the control.
		/// Save is performed only if the dirty
		/// Emits the SaveChangesEvent with the response as a delegate
		/// The to this actual implementation connected subscribers is called synchronously
		/// </summary>
		/// <returns>True if the state of the control is clean For instance either it has been saved or if it wasn't dirty in the first place.
		/// False there have been an error during verification or it cannot be saved.
		/// </returns>
		protected bool SaveChangesOk()
		{
			// A clean control returns true without raising SaveChangesEvent. A dirty one is asked
			// with confirmation and cancel enabled.
			bool ret = true;
			if (IsDirty)
			{
				SaveChangesEventArgs ea = new SaveChangesEventArgs(true, true, false);
				return SaveChanges(this, ea);
			}
			return ret;
		}

		/// <summary>
		/// Initiate an Undo on the control.
		/// Clears the dirty state after notifying that an undo should be performed
		/// </summary>
		/// <param name="sender">Sender of the event</param>
		/// <param name="e">Arguments to the event</param>
		protected void UndoChanges(object sender, UndoChangesEventArgs e)
		{
			// The dirty flag is cleared after the handlers return, whatever they did.
			if (UndoChangesEvent != null)
				UndoChangesEvent(sender, e);
			IsDirty = false;
		}

		/// <summary>
		/// Initiate an Undo on the control.
		/// Clears the dirty state after notifying that an undo should be performed
		/// </summary>
		protected void UndoChanges()
		{
			// Always requests confirmation.
			UndoChanges(this, new UndoChangesEventArgs(true));
		}

		/// <summary>
		/// Invoked after a successfull save (SaveChanges with true as result)
		/// </summary>
		/// <param name="sender">Sender of the event</param>
		/// <param name="e">Arguments to the event</param>
		public virtual void AfterSave(object sender, EventArgs e)
		{
			// SaveChanges does not call this method. Callers invoke it themselves after a
			// successful save.
			if (AfterSaveEvent != null)
				AfterSaveEvent(sender, e);
		}

		/// <summary>
		/// Invoked after a successfull save (SaveChanges with true as result)
		/// </summary>
		public virtual void AfterSave()
		{
			AfterSave(null, null);
		}

		/// <summary>
		/// Goto other navigationItem
		/// </summary>
		/// <param name="navigateXml">xml containing the navigate instructions</param>
		public virtual void Goto(string navigateXml)
		{ }

		/// <summary>
		/// Property indicating if this UserControl is active
		/// </summary>
		protected bool IsActiveControl { get; private set; }

		// The control might have recieved ServerManager_DataChangedEventHandler() events while it was not active
		// these events should not be lost, since they prevent us from doing a full refresh when activating the control
		// these events are saved in refreshState.

		/// <summary>
		/// Enum used to specify what level of refresh is used
		/// </summary>
		[Flags]
		public enum RefreshStates
		{
			/// <summary>
			/// No levels of refreshes are specified
			/// </summary>
			None = 0,
			/// <summary>
			/// Full refresh (same as the first Activate() call).
			/// This is the default value, until RefreshState is first accessed - at which point it is switched back to None.
			/// To reset an already used refreshState, assign RefreshState = RefreshStates.Full;
			/// </summary>
			Full = 1
		}

		/// <summary>
		/// The refresh state the plugin should respond to when activated.
		/// The getter automatically sets the refresh state to RefreshStates.None.
		/// </summary>
		protected RefreshStates RefreshStateGetAndReset()
		{
			// Reading resets the state to None, so a pending full refresh is reported once. The
			// field starts at Full, so the first read after construction asks for a full refresh.
			RefreshStates returnState = refreshState;
			refreshState = RefreshStates.None;
			return returnState;
		}
		RefreshStates refreshState = RefreshStates.Full;

		/// <summary>
		/// Event handler for DataChange events.
		/// Do not forget to use -=, in the Deinitialize, since this is dependent on the state of the user control.
		/// </summary>
		/// <param name="sender">Sender of the event.</param>
		/// <param name="e">Arguments to the event.</param>
		protected virtual void ServerManager_DataChangedEventHandler(object sender, DataRowChangeEventArgs e)
		{
			// Changes arriving while the control is active are not recorded here; only an inactive
			// control accumulates a pending refresh.
			if (!IsActiveControl) 
			{
				// if control is not active, then keep the changed event 
				if (tablesOfIntrest != null)
				{
					// e is checked only when tables of interest are set; with no filter the
					// argument is never read.
					if (e == null) throw new ArgumentNullException("e");
					// If tablesOfInterest have been defined - don't register that we need a full refresh for other kinds of events 
					// since these are not intresting for the control
					if (tablesOfIntrest.Contains(e.Row.Table.GetType()))
					{
						// Matching uses the exact runtime table type, so a derived table type does
						// not match a listed base type.
						refreshState |= RefreshStates.Full;
					}
				}
				else
				{
					// No tablesOfinterest are defined, send out a full refresh.
					refreshState |= RefreshStates.Full;
				}
			}
		}

		/// <summary>
		/// Event handler for DataSaved events.
		/// Do not forget to use -=, in the Deinitialize, since this is dependent on the state of the user control.
		/// </summary>
		/// <param name="sender">Sender of the event.</param>
		/// <param name="e">Arguments to the event.</param>
		protected virtual void ServerManager_DataSavedEventHandler(object sender, EventArgs e) { }
		#endregion Private & Protected content/properties

		#region Public virtual member methods
		/// <summary>
		/// Called before use. Do not access properties that might be null before this method is called.
		/// </summary>
		/// <param name="app">The master of the application.</param>
		/// <param name="form">The Form that this UserControl is part of.</param>
		/// <param name="imageList">The <see cref="ImageList"/> that this UserControl uses.</param>
		public virtual void Init(App app, Form form, ImageList imageList)
		{
			// The state changes first, so an illegal transition throws before anything is assigned
			// or subscribed.
			SetState(ControlState.Initialized);
			App = app ?? throw new ArgumentNullException(nameof(app));
			Form = form;
			ImageList = imageList;

			// These subscriptions are removed in Deinitialize. Init after Deinitialize is allowed
			// and subscribes again.
			App.ServerManager.DataChangedEvent += ServerManager_DataChangedEventHandler;
			App.ServerManager.DataSavedEvent += ServerManager_DataSavedEventHandler;
			// The following logic is only if the plugin developer has specified that 
			// the events for the control should not be handled unless they apply to objects of interest for the control.
			var types = GetTablesOfInterest();
			// Null means every data change marks a pending refresh. An empty array gives an empty
			// list, so no change marks one.
			if (types != null)
			{
				tablesOfIntrest = new List<Type>();
				tablesOfIntrest.AddRange(types);
			}
		}
		/// <summary>
		/// Stays null unless GetTablesOfInterest returns an array.
		/// </summary>
		List<Type> tablesOfIntrest;

		/// <summary>
		/// Deinitializes the UserControl before it is removed.
		/// </summary>
		public virtual void Deinitialize()
		{
			// The state check runs before App is read, so deinitializing a control that was never
			// initialized throws the state exception rather than a null reference.
			SetState(ControlState.Deinitialized);

			App.ServerManager.DataChangedEvent -= ServerManager_DataChangedEventHandler;
			App.ServerManager.DataSavedEvent -= ServerManager_DataSavedEventHandler;

			App = null;
			Form = null;
			ImageList = null;
		}

		/// <summary>
		/// Get the tables of interest (registered data change events) for the control.
		/// This is a list of values returned by typeof (DataRowChangeEventArgs.Row.Table) on the datachange condition. Using this e.Row.Table.GetType()
		/// Types returned will be matched against types in the server change event eventargs, and it only matching data will be sent to the control
		/// in the handler for the event.
		/// If no types are specified - the plugin control will recieve refresh events for ALL admin model data change events.
		/// </summary>
		/// <returns>Array of types that the plugin controls register for notification changes to.</returns>
		public virtual Type[] GetTablesOfInterest()
		{
			return null;
		}

		/// <summary>
		/// Called when this panel is active.
		/// </summary>
		/// <param name="item">The item being activated.</param>
		public virtual void Activate(NavigationItem item)
		{
			// Legal only from Initialized; activating an already active control throws.
			SetState(ControlState.InitializedAndActive);
            Item = item;

			IsActiveControl = true;
		}

		/// <summary>
		/// Called when this panel is deactivated.
		/// </summary>
		public virtual void Deactivate()
		{
			SetState(ControlState.Initialized);
            // Pending refreshes are recorded from this point on.
            IsActiveControl = false;
		}

		/// <summary>
		/// Every life-cycle method passes through here. A transition outside the table in
		/// ControlState throws and leaves State unchanged.
		/// </summary>
		void SetState(ControlState newState)
		{
			bool legalStateChange = false;

			switch (State)
			{
				case ControlState.NotInitialized:
                    legalStateChange = (newState == ControlState.Initialized);
					break;
				case ControlState.Initialized:
					legalStateChange = (newState == ControlState.Deinitialized || newState == ControlState.InitializedAndActive);
					break;
				case ControlState.InitializedAndActive:
					legalStateChange = (newState == ControlState.Deinitialized || newState == ControlState.Initialized);
					break;
				case ControlState.Deinitialized:
					legalStateChange = (newState == ControlState.NotInitialized || newState == ControlState.Initialized);
					break;
			}

			// The message names both states and the concrete control type.
			if (legalStateChange)
				State = newState;
			else
				throw new InvalidUserControlStateChangeException("Invalid user control state shift: " + State + " -> " + newState + " Control type: " + this.GetType().ToString());
		}

		/// <summary>
		/// Validates the data in the panel and saves the changes.
		/// No UI-code in the method as it will be running within an other thread.
		/// Messages should be shown after the validation and update action
		/// </summary>
		/// <returns>True if valid and save was possible, false if not</returns>
		public virtual bool ValidateAndSave()
		{
			// The base implementation reports success without saving anything.
			return true;
		}

		/// <summary>
		/// Refreshes the Control's data.
		/// </summary>
		public virtual void RefreshData()
		{ }

		/// <summary>
		/// Updates the action menu (the right side under Actions) of the application.
		/// </summary>
		public virtual void UpdateActionMenu()
		{ }

		/// <summary>
		/// Clears the dirty state for the control
		/// </summary>
		public virtual void ClearDirty()
		{
			// No event is raised; only the flag is reset.
			IsDirty = false;
		}
		#endregion Public virtual member methods

		#region Public virtual member properties
		/// <summary>
		/// toolbar manager used by the control, or in the case of tabs in server explorer
		/// the toolbar manager in use
		/// </summary>
		public virtual object ToolbarManager { get { return null; } }

		/// <summary>
		/// dock manager used by the control
		/// </summary>
		public virtual object DockMan { get { return null; } }
		#endregion Public virtual member properties

		#region Public virtual member properties

		/// <summary>
		/// If this property return something other than null/empty then your control 
		/// will get help displayed rather than shortcuts to help.
		/// </summary>
		public virtual string HelpTopic { get { return null; } }

		#endregion Public virtual member properties
		#region Public event when navigating
		/// <summary>
		/// The event which is raised when someone wants to navigate
		/// </summary>
		public event NavigateTreeEventHandler Navigate;

		/// <summary>
		/// Event is raised with an action id and a data element as arguments
		/// </summary>
		/// <param name="action"></param>
		/// <param name="data"></param>
		protected void OnNavigate(NavigateFrameworkUserControlEventArgs.NavigationAction action, string data)
		{
			// The control itself is the sender.
			if (Navigate != null)
				Navigate(this, new NavigateFrameworkUserControlEventArgs(action, data));
		}

		/// <summary>
		/// Event is raised with an NavigateFrameworkUserControlEventArgs as argument
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected void OnNavigate(object sender, NavigateFrameworkUserControlEventArgs e)
		{
			if (Navigate != null)
				Navigate(sender, e);
		}
		#endregion Public event when navigating
	}

	/// <summary>
	/// Exception thrown if the state of a FrameworkUserControl is requested to change which it is not allowed to do.
	/// The state change is rejected if it does not follow the general state flow.
	/// </summary>
	[Serializable]
	public class InvalidUserControlStateChangeException : Exception
	{
		/// <summary>
		/// Default constructor for InvalidUserControlStateChangeException
		/// </summary>
		public InvalidUserControlStateChangeException() { }

		/// <summary>
		/// Constructor for InvalidUserControlStateChangeException, taking a explanatory message as argument.
		/// </summary>
		/// <param name="message">Explanatory message</param>
		public InvalidUserControlStateChangeException(string message) : base(message) { }

		/// <summary>
		/// Constructor for InvalidUserControlStateChangeException, taking a explanatory message and an inner exception as argument.
		/// </summary>
		/// <param name="message">Explanatory message</param>
		/// <param name="inner">Exception that has triggered this error</param>
		public InvalidUserControlStateChangeException(string message, Exception inner) : base(message, inner) { }

		/// <summary>
		/// If desired, this constructor will ensure proper deserialization, in case the exception is thrown between remoting.
		/// </summary>
		/// <param name="info">Information about an object about to be deserialized</param>
		/// <param name="context">Source from which object originated</param>
		protected InvalidUserControlStateChangeException
			(System.Runtime.Serialization.SerializationInfo info,
			 System.Runtime.Serialization.StreamingContext context)
			: base(info, context) { }
	}
}
