/*
 * Runs a caller-supplied delegate over and over on a dedicated thread until a shared flag is
 * cleared. CycleThreadMember owns both the thread and the _bCycling flag. StartThread sets the
 * flag and launches ActionFunction, which calls the optional start delegate, then the loop
 * delegate with a 1 ms sleep between calls, then the optional stop delegate. SignalThreadToStop
 * only clears the flag, so callers follow it with WaitThreadToStop to join. CycleThread wraps its
 * virtual methods as delegates so subclasses can use the same machinery.
 */
using System;
using System.Threading;

namespace VideoOS.Mobile.AdvancedThreading
{
	public class CycleThreadMember : IDisposable
	{
		private Thread _tThread;
		private bool _bCycling;
		private string _szName;

		public delegate void ThreadFunction();
		public ThreadFunction OnThreadFuncD { get; private set; }
		public ThreadFunction OnThreadStartD { get; private set; }
		public ThreadFunction OnThreadStopD { get; private set; }

		public CycleThreadMember(ThreadFunction threadFunc, ThreadFunction threadStart = null, ThreadFunction threadStop = null)
		{
			OnThreadFuncD = threadFunc;
			OnThreadStartD = threadStart;
			OnThreadStopD = threadStop;
		}

		~CycleThreadMember()
		{
			Dispose(true);
		}

		public void StartThread()
		{
			// A second StartThread while the loop is still running is ignored.
			if (_bCycling)
				return;

			// A previous thread whose flag was already cleared gets a zero-timeout join before it
			// is replaced; if it is still alive, WaitThreadToStop aborts it.
			if (_tThread != null)
				WaitThreadToStop(0);
			_bCycling = true;

			_tThread = new Thread(ActionFunction);
			_tThread.Name = _szName;
			_tThread.Start();
		}

		public void SignalThreadToStop()
		{
			_bCycling = false;
		}

		public void WaitThreadToStop(int nTimeOutMs)
		{
			// Join returns false when the thread is still alive after nTimeOutMs, and only then is
			// Abort attempted; a ThreadAbortException raised here is swallowed.
			if (_tThread != null && !_tThread.Join(nTimeOutMs))
			{
				try
				{
					_tThread.Abort();
				}
				catch(ThreadAbortException er)
				{
                    _ = er.Message;
				}
			}
		}

		private void ActionFunction()
		{
			try
			{
				if (OnThreadStartD != null)
					OnThreadStartD();

				// The flag is read again before each call, so clearing it ends the loop once the
				// current OnThreadFuncD returns, and the stop delegate still runs.
				while (_bCycling)
				{
					OnThreadFuncD();

					Thread.Sleep(1);
				}

				if (OnThreadStopD != null)
					OnThreadStopD();
			}
			catch(Exception e)
			{
				// An exception from any delegate ends the loop without calling the stop delegate;
				// clearing the flag lets StartThread launch again.
				_bCycling = false;
				System.Diagnostics.Debug.WriteLine(e);
			}
		}

		public string Name
		{
			get { return _szName; }
			set
			{
				_szName = value;
				if (_tThread != null)
					_tThread.Name = _szName;
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Dispose and the finalizer only clear the flag; they never join the thread.
		/// </summary>
		protected virtual void Dispose(bool bDisposing)
		{
			SignalThreadToStop();
		}
	}

	public abstract class CycleThread
	{
		private CycleThreadMember _thread;

		public abstract void ThreadFunc();

		public virtual void OnThreadStart()
		{
		}

		public virtual void OnThreadStop()
		{
		}

		private void ThreadStartFunc()
		{
			OnThreadStart();
		}

		private void ThreadStopFunc()
		{
			OnThreadStop();
		}

		private void ThreadRunFunc()
		{
			ThreadFunc();
		}

		public void StartThread()
		{
			// _thread is created only here, so SignalThreadToStop and WaitThreadToStop need
			// StartThread to have run first. Each call builds a new member.
			_thread = new CycleThreadMember(ThreadRunFunc, ThreadStartFunc, ThreadStopFunc);
			_thread.StartThread();
		}

		public void SignalThreadToStop()
		{
			_thread.SignalThreadToStop();
		}

		public void WaitThreadToStop(int nTimeOutMs)
		{
			_thread.WaitThreadToStop(nTimeOutMs);
		}
	}
}
