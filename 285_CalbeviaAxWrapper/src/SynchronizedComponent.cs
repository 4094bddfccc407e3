using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.Threading;
using Calbevia.AxWrapper.Extensions;
using NativeMethods = Calbevia.AxWrapper.Interop.NativeMethods;

namespace Calbevia.AxWrapper
{
	[SuppressMessage("Microsoft.Interoperability", "CA1405:ComVisibleTypeBaseTypesShouldBeComVisible", Justification = "Designed to be in .NET environment only, and not a type that would be ViewModel or MVC model")]
	[ComVisible(false)]
	public class SynchronizedComponent : Component, ISynchronizeInvoke
	{
		private const string Class_Name = "SynchronizedComponent";
		private const string Class_LogPrefix = "[" + Class_Name + "]: ";

		private const string ThreadCallback_MessageName = "SynchronizedComponent_ThreadCallbackMessage";

		private static readonly object _staticLock = new object();
		/// <summary>
		/// Shared by all instances and registered once, under the static lock; zero means not yet
		/// registered.
		/// </summary>
		private static int _threadCallbackMessageCode = 0;

		[SuppressMessage("Microsoft.Reliability", "CA2006:UseSafeHandleToEncapsulateNativeResources")]
		private Thread _owningThread;
		/// <summary>
		/// Captured in the constructor because the hook and posted messages target the native id of
		/// the creating thread, not the managed thread.
		/// </summary>
		private uint _nativeThreadId;

		private Queue<PendingInvoke> _pendingInvokes;
		private IntPtr _hookHandle;
		/// <summary>
		/// Held in a field so the delegate handed to native code stays alive as long as the hook;
		/// if it were collected, the hook would call freed memory.
		/// </summary>
		private NativeMethods.HookProc _hookProc;

		/// <summary>
		/// Initializes a new instance of the <see cref="T:SynchronizedComponent" /> class on the current thread.
		/// </summary>
		public SynchronizedComponent()
		{
			_hookHandle = IntPtr.Zero;
			_nativeThreadId = NativeMethods.GetCurrentThreadId();
			_owningThread = Thread.CurrentThread;
		}

		internal uint NativeThreadId
		{
			get { return _nativeThreadId; }
		}

		/// <summary>
		/// Gets the <see cref="T:Thread" /> instance that the <see cref="T:SynchronizedComponent" /> is associated with.
		/// </summary>
		public Thread OwningThread
		{
			get { return _owningThread; }
		}

		/// <summary>
		/// Releases the unmanaged resources used by the <see cref="T:SynchronizedComponent" /> and optionally releases the managed resources.
		/// </summary>
		/// <param name="disposing"><see langword="true" /> to release both managed and unmanaged resources; <see langword="false" /> to release only unmanaged resources.</param>
		protected override void Dispose(Boolean disposing)
		{
			if(disposing)
			{
				// clean any unprocessed invokes
				Queue<PendingInvoke> q;
				// The queue is detached under the lock, so a concurrent enqueue starts a new queue
				// instead of racing with this loop.
				lock(this)
				{
					q = _pendingInvokes;
					_pendingInvokes = null;
				}

				if(q != null)
				{
					foreach(var pg in q)
					{
						// Queued calls are disposed without being completed, so a caller blocked
						// in Invoke or EndInvoke on one of them is never released.
						pg.LoggedSafeDispose();
					}

					q.Clear();
				}
			}

			// The hook is removed even when only finalizing, since it is a native resource tied to
			// the owning thread.
			if(_hookHandle != IntPtr.Zero)
			{
				NativeMethods.UnhookWindowsHookEx(_hookHandle);
				_hookHandle = IntPtr.Zero;
			}

			base.Dispose(disposing);
		}

		#region ISynchronizeInvoke implementation

		/// <summary>
		/// Gets a value indicating whether the caller must call
		/// <see cref="M:Invoke(Delegate,Object[])" /> or
		/// <see cref="M:BeginInvoke(Delegate,Object[])" /> when calling an object
		/// that implements this interface.
		/// </summary>
		/// <value><see langword="true" /> if the caller must call
		/// <see cref="M:Invoke(Delegate,Object[])" /> or
		/// <see cref="M:BeginInvoke(Delegate,Object[])" />; otherwise false. If the current
		/// thread is the one the object implementing was created on, returns false.</value>
		public virtual Boolean InvokeRequired
		{
			get { return Thread.CurrentThread != _owningThread; }
		}

		/// <summary>
		/// Executes the specified <paramref name="method"/> asynchronously on the thread the object implementing this interface was created.
		/// The method does not block, it returns immediately.
		/// </summary>
		/// <returns>Returns an <see cref="IAsyncResult"/> interface that represents
		/// the asynchronous operation started by calling this method.</returns>
		/// <param name="method">A <see cref="Delegate" /> to a method that takes parameters of the same number and type as those contained in <paramref name="args" />.</param>
		/// <param name="args">An array of objects to pass as arguments to the specified method. This can be <see langword="null" /> if no arguments are needed.</param>
		public IAsyncResult BeginInvoke(Delegate method, params Object[] args)
		{
			return QueuePendingInvoke(method, args, syncronous: false);
		}

		/// <summary>
		/// Retrieves the return value of the asynchronous operation represented by the <see cref="IAsyncResult"/> passed.
		/// </summary>
		/// <returns>Returns the value generated by the asynchronous operation.</returns>
		/// <param name="result">The <see cref="IAsyncResult"/> interface returned by a call to <see cref="BeginInvoke(Delegate,Object[])"/>.</param>
		public Object EndInvoke(IAsyncResult result)
		{
			// Throws InvalidCastException for any result not produced by this component's
			// BeginInvoke.
			var pg = (PendingInvoke) result;
			pg.Wait();

			try
			{
				// Wrapping keeps the original exception and its stack trace as the inner exception
				// instead of rethrowing it here.
				if(pg.Exception != null) throw new AggregateException(new[] {pg.Exception});

				return pg.Result;
			}
			finally
			{
				// The result is disposed after one read, so EndInvoke must be called only once for
				// each result.
				pg.LoggedSafeDispose();
			}
		}

		/// <summary>
		/// Executes the specified <paramref name="method"/> on the thread on which the object implementing this interface was created.
		/// This method blocks execution until the <paramref name="method"/> completes with either success or failure.
		/// </summary>
		/// <returns>An <see cref="Object" /> that represents the return value from the delegate being invoked, or <see langword="null" /> if the delegate has no return value.</returns>
		/// <param name="method">A <see cref="Delegate" /> to a method that takes parameters of the same number and type as those contained in <paramref name="args" />.</param>
		/// <param name="args">An array of objects to pass as arguments to the specified method. This can be <see langword="null" /> if no arguments are needed.</param>
		public Object Invoke(Delegate method, params Object[] args)
		{
			// If we're not on the owning thread, we can't execute this method synchronously
			if(InvokeRequired)
			{
				// Blocks until the owning thread drains its queue; if that thread is itself
				// waiting on this call, it deadlocks.
				var pg = QueuePendingInvoke(method, args, syncronous: true);
				return EndInvoke(pg);
			}
			else
			{
				// On the owning thread the delegate runs inline, and its exception comes out
				// wrapped in a TargetInvocationException, not an AggregateException.
				return method.DynamicInvoke(args);
			}
		}

		#endregion ISynchronizeInvoke implementation

		private PendingInvoke QueuePendingInvoke(Delegate method, Object[] invokeArgs, Boolean syncronous)
		{
			// create a new PendingInvoke object and stuff it in the queue
			var pg = new PendingInvoke
			{
				Component = this,
				Method = method,
				InvokeArgs = invokeArgs,
				Syncronous = syncronous
			};

			lock(this)
			{
				// The queue is created lazily because processing and disposal both set it back to
				// null.
				if(_pendingInvokes == null) _pendingInvokes = new Queue<PendingInvoke>();
				_pendingInvokes.Enqueue(pg);

				lock(_staticLock)
				{
					// Registered under a separate static lock because the code is shared across
					// instances that each lock only themselves.
					if(_threadCallbackMessageCode == 0) _threadCallbackMessageCode = NativeMethods.RegisterWindowMessage(ThreadCallback_MessageName);
				}

				// create a hook if required
				if(_hookHandle == IntPtr.Zero)
				{
					// setup the windows hook. This is so that when we post a message to the other thread
					// to say there is data to process, the message will be thrown into our newly created hook
					// so that *that* thread can process this message, thus ensuring that the callback to OnThreadCallback
					// happens on the correct thread.
					_hookProc = OnThreadCallback;
					// A zero module handle with a nonzero thread id installs a thread-local hook
					// for a callback inside this process.
					var hMod = IntPtr.Zero;
					_hookHandle = NativeMethods.SetWindowsHookEx(NativeMethods.HookType.WH_GETMESSAGE, _hookProc, hMod, _nativeThreadId);

					if(_hookHandle == IntPtr.Zero)
						Marshal.ThrowExceptionForHR(Marshal.GetLastWin32Error());
				}
			}

			// signal the thread to tell it to process messages
			if(!NativeMethods.PostThreadMessage(_nativeThreadId, _threadCallbackMessageCode, IntPtr.Zero, IntPtr.Zero))
			{
				// Posting fails if the owning thread has ended or its message queue is full; the
				// call stays queued until disposal.
				Marshal.ThrowExceptionForHR(Marshal.GetLastWin32Error());
			}

			return pg;
		}

		protected void ProcessPendingInvokes()
		{
			Queue<PendingInvoke> pendingInvokes;
			lock(this)
			{
				// The whole batch is taken at once so that calls queued while this batch runs wait
				// for the next message.
				pendingInvokes = _pendingInvokes;
				_pendingInvokes = null;
			}

			if(pendingInvokes != null)
			{
				while(pendingInvokes.Count > 0)
				{
					var pg = pendingInvokes.Dequeue();

					try
					{
						var method = pg.Method;
						var invokeArgs = pg.InvokeArgs;

						if(method != null)
						{
							try
							{
								Log.WriteHandlerInvoke(method, invokeArgs);
								// A delegate exception is stored rather than thrown, so the
								// remaining queued calls still run.
								pg.Result = method.DynamicInvoke(invokeArgs);
							}
							catch(Exception ex)
							{
								pg.Exception = ex;

								Log.WriteHandlerInvokeError(ex, method, invokeArgs);
							}
						}
					}
					finally
					{
						// Always completed, even when Method is null, so every waiter is released.
						pg.Complete();
					}
				}
			}
		}

		private IntPtr OnThreadCallback(int code, IntPtr wParam, IntPtr lParam)
		{
			// The hook receives every message retrieved from the thread's queue; only the registered code
			// triggers processing, and every message is passed on.
			if(code >= 0 && lParam != IntPtr.Zero && Marshal.ReadInt32(lParam, IntPtr.Size) == _threadCallbackMessageCode) ProcessPendingInvokes();

			return NativeMethods.CallNextHookEx(IntPtr.Zero, code, wParam, lParam);
		}

		private class PendingInvoke : IAsyncResult, IDisposable
		{
			#region ctor / dtor

			public PendingInvoke()
			{
				IsCompleted = false;
			}

			/// <summary>
			/// The finalizer releases only the wait event; the execution context is a managed
			/// object and is left to the garbage collector.
			/// </summary>
			~PendingInvoke()
			{
				Dispose(false);
			}

			#endregion ctor /dtor

			#region Properties

			public SynchronizedComponent Component { get; internal set; }

			public ExecutionContext ExecutionContext { get; internal set; }

			public object[] InvokeArgs { get; internal set; }

			public Delegate Method { get; internal set; }

			public Object Result { get; internal set; }

			public Boolean Syncronous { get; internal set; }

			#endregion Properties

			#region Implementation of IAsyncResult

			#region Members

			private ManualResetEvent resetEvent;
			private Object invokeSyncObject = new object();

			public Exception Exception
			{
				get;
				internal set;
			}

			#endregion Members

			#region Properties

			public Object AsyncState
			{
				get { return null; }
			}

			/// <summary>
			/// Gets a value indicating whether the operation completed synchronously.
			/// </summary>
			public Boolean CompletedSynchronously
			{
				// Reports true only for calls made through Invoke after they finish, not for calls
				// made through BeginInvoke.
				get { return Syncronous && IsCompleted; }
			}

			public Boolean IsCompleted
			{
				get;
				private set;
			}

			/// <summary>
			/// Gets a WaitHandle that is used to wait for an asynchronous operation to complete.
			/// Synchronous operations wait on the handle.
			/// </summary>
			/// <value>A <see cref="T:System.Threading.WaitHandle" /> that can be used to wait for an asynchronous operation to complete.</value>
			public WaitHandle AsyncWaitHandle
			{
				get
				{
					// The event is created on first request; Complete sets it only if it exists,
					// so the event is built pre-set when the call has already finished.
					if(resetEvent == null)
					{
						lock(invokeSyncObject)
						{
							if(resetEvent == null)
							{
								resetEvent = new ManualResetEvent(initialState: false);
								if(IsCompleted) resetEvent.Set();
							}
						}
					}

					return resetEvent;
				}
			}

			#endregion Properties

			#region Methods

			public void Dispose()
			{
				Dispose(true);
				GC.SuppressFinalize(this);
			}

			protected virtual void Dispose(Boolean disposing)
			{
				if(disposing && ExecutionContext != null) ExecutionContext.LoggedSafeDispose();

				if(resetEvent != null)
				{
					resetEvent.Close();
					resetEvent = null;
				}
			}

			internal void Complete()
			{
				// This shares the lock with event creation, so a completion cannot slip between
				// the IsCompleted check and the creation of the event.
				lock(invokeSyncObject)
				{
					IsCompleted = true;
					if(resetEvent != null) resetEvent.Set();
				}
			}

			#endregion Methods

			#endregion Implementation of IAsyncResult

			public void Wait()
			{
				AsyncWaitHandle.WaitOne();
			}
		}
	}
}
