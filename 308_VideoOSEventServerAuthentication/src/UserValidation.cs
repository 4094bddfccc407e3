using System;
using VideoOS.EventServer.Authentication.Data;
using VideoOS.Platform;
using System.Globalization;

namespace VideoOS.EventServer.Authentication
{
	/// <summary>
	/// Base for sign-in sources; subclasses call the protected Fire methods to notify subscribers
	/// when a user is validated or removed.
	/// </summary>
	abstract public class UserValidation
	{
		/// <summary>
		/// Abstract method whose purpose is to start the user validation
		/// </summary>
		public abstract void Start();

		/// <summary>
		/// Abstract method whose purpose is to cloase the user validation
		/// </summary>
		public abstract void Close();

		/// <summary>
		/// A user has been succesfully validated
		/// </summary>
		protected event UserEventHandler _userSuccesfullyValidatedEvent;

		/// <summary>
		/// A user has been removed
		/// </summary>
		protected event UserEventHandler _userRemovedEvent;

		/// <summary>
		/// A user has been succesfully validated
		/// </summary>
		public event UserEventHandler UserSuccesfullyValidatedEvent
		{
			add
			{
				_userSuccesfullyValidatedEvent += value;
			}
			remove
			{
				_userSuccesfullyValidatedEvent -= value;
			}
		}

		/// <summary>
		/// A user has been removed
		/// </summary>
		public event UserEventHandler UserRemovedEvent
		{
			add
			{
				_userRemovedEvent += value;
			}
			remove
			{
				_userRemovedEvent -= value;
			}
		}

		/// <summary>
		/// Method which fires the _userSuccesfullyValidatedEvent event
		/// </summary>
		/// <param name="userID">The user which has been succesfully validated</param>
		protected void FireUserSuccesfullyValidatedEvent(UserId userID)
		{
			// Skips raising when nobody subscribed, so a null delegate is never invoked.
			if(_userSuccesfullyValidatedEvent != null)
			{
				try 
				{
					// A throwing handler is caught and logged so validation continues; handlers
					// after the failing one in the invocation list are not called.
					_userSuccesfullyValidatedEvent (this, userID);
				}
				catch(Exception e)
				{
					// Logging happens only when an environment instance exists; otherwise the
					// exception is dropped silently.
					if(EnvironmentManager.Instance != null)
						EnvironmentManager.Instance.Log(true, "CredentialValidation", String.Format(CultureInfo.InvariantCulture, "Error in user validation FireUserSuccesfullyValidatedEvent with message: {0}", e.Message));			
				}
			}
		}

		/// <summary>
		/// Method which fires the _userRemovedEvent event
		/// </summary>
		/// <param name="userID">The user which has been removed</param>
		protected void FireUserRemovedEvent(UserId userID)
		{
			if(_userRemovedEvent != null)
			{
				try 
				{
					// Same rule as the validated event: an exception from a subscriber is logged,
					// never rethrown to the caller.
					_userRemovedEvent (this, userID);
				}
				catch(Exception e)
				{
					if(EnvironmentManager.Instance != null)
						EnvironmentManager.Instance.Log(true, "CredentialValidation", String.Format(CultureInfo.InvariantCulture, "Error in user validation FireUserRemovedEvent with message: {0}", e.Message));			
				}
			}
		}
	}
}
