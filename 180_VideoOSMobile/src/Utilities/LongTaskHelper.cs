/*
 * Runs an action on one background task at a time and merges repeated requests. An Execute call
 * while the action is running only sets a flag, and the running loop then repeats the action once
 * more. Any number of calls during one run therefore produce a single extra pass. Exceptions from
 * the action are logged at debug level and do not end the loop.
 */
namespace VideoOS.Mobile.Utilities
{
	using System;
	using System.Reflection;
	using System.Threading;
	using System.Threading.Tasks;

	using VideoOS.Mobile.Portable.Log;

	public class LongTaskHelper
	{
		private bool _isRunning;
		private bool _isNextExecutionNeeded;

		private readonly Action _action;
		private readonly CancellationToken _token;
		private readonly object _lockObject = new object();

		public LongTaskHelper(Action action)
		{
			_action = action;
		}

		public bool IsRunning
		{
			get
			{
				lock(_lockObject)
				{
					return _isRunning;
				}
			}

			set
			{
				lock(_lockObject)
				{
					_isRunning = value;
				}
			}
		}

		private bool IsNextExecutionNeeded
		{
			get
			{
				lock(_lockObject)
				{
					return _isNextExecutionNeeded;
				}
			}

			set
			{
				lock(_lockObject)
				{
					_isNextExecutionNeeded = value;
				}
			}
		}

		public void Execute()
		{
			lock(_lockObject)
			{
				IsNextExecutionNeeded = true;

				if(!IsRunning)
				{
					IsNextExecutionNeeded = false;
					IsRunning = true;
					Task.Factory.StartNew(DoAction, _token);
				}
			}
		}

		private void DoAction()
		{
			do
			{
				// The flag is cleared before the action runs, so calls that arrive during it cause
				// another pass.
				IsNextExecutionNeeded = false;

			    try
			    {
			        _action();
			    }
			    catch (Exception e)
			    {
				    Log.Debug(MethodBase.GetCurrentMethod().Name, e.Message);
			    }
            }
			while(ContinueOrStop());
		}

		private bool ContinueOrStop()
		{
			// Checking the flag and clearing _isRunning under one lock means a racing Execute
			// either sees the task running and sets the flag read here, or sees it stopped and
			// starts a new task.
			lock(_lockObject)
			{
				if(_isNextExecutionNeeded)
				{
					return true;
				}

				_isRunning = false;
				return false;
			}
		}
	}
}
