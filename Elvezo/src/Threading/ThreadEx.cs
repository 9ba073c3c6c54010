/*
 * Runs a delegate, with arguments supplied at start, on a dedicated thread through DynamicInvoke
 * and keeps its return value for Result once the thread has ended. The thread entry, ThreadStub,
 * publishes the name in the "ThreadName" data slot and as the thread's name. It absorbs abort
 * requests and rethrows other callback failures. Most other members pass straight through to the
 * wrapped Thread. StartSync runs the same delegate on the caller's thread instead.
 */
using System;
using System.Reflection;
using System.Threading;

namespace Elvezo.Threading
{
	///<summary>
	/// Thread helper.
	///</summary>
	public class ThreadEx
	{
		//	Class fields ----------------------------------------------------------------
		private object [] _parameters;
		private object _result;
		private string _name;

		//	Aggregate Object ------------------------------------------------------------
	  	private Thread _worker = null;
		private Delegate _callback = null;
	  
		//	Constructor -----------------------------------------------------------------
		public ThreadEx(Delegate callback)
		{
			_callback = callback;
            _worker = new Thread(ThreadStub);
			// A bound delegate is named after its target's runtime type and a static one after its
			// declaring type, e.g. "Worker.Run".
			_name = (callback.Target != null ? callback.Target.GetType() : callback.Method.DeclaringType).Name + "."
				+ callback.Method.Name;
		}
		public ThreadEx(string name, Delegate callback)
		{
			_callback = callback;
            _worker = new Thread(ThreadStub);
			_name = name;
		}


		private static void OnThreadException(Exception e)
		{
		}

		///<summary>
		/// Start execution of associated thread
		///</summary>
		///<param name="parameters">Parameters for thread</param>
		public void Start(params object[] parameters)
		{
			// Only a running thread is caught here. A thread that has already finished cannot be
			// started again, and Thread.Start then throws ThreadStateException itself.
			if (_worker.IsAlive)
				throw new System.Threading.ThreadStateException("Thread is already running");
			// Arguments are stored before the thread starts so ThreadStub can read them.
			_parameters = parameters;
			_worker.Start();
		}

		public void StartSync(params object[] parameters)
		{
			_parameters = parameters;
			// Runs on the calling thread. Callback exceptions reach the caller wrapped in
			// TargetInvocationException.
			_result = _callback.DynamicInvoke(_parameters);
		}


		private void ThreadStub()
		{
			try
			{
				Thread.SetData(Thread.GetNamedDataSlot("ThreadName"), _name);
				if (Thread.CurrentThread.Name == null)
					Thread.CurrentThread.Name = _name;
				_result = _callback.DynamicInvoke(_parameters);
			}
			catch (TargetInvocationException e)
			{
				// DynamicInvoke wraps callback exceptions. An abort raised inside the callback is
				// reset and the thread ends quietly; any other failure is rethrown unhandled on
				// the worker thread.
				if(e.InnerException!=null)
				{
					if(e.InnerException.GetType() == typeof(ThreadAbortException))
					{
						Thread.ResetAbort();
						return;
					}
                    OnThreadException(e);
				}
				throw;
			}
			catch (ThreadAbortException)
			{
				// Covers an abort raised outside the callback, such as while the name is being
				// set.
				Thread.ResetAbort();
			}
		}
		
		#region ThreadEx Member

		///<summary>
		/// Result of thread
		///</summary>
		public object Result
		{
			get
			{
				// Before Start it returns null, because the worker is not alive and no result has
				// been stored.
				if (_worker.IsAlive)
					throw new System.Threading.ThreadStateException(
						"Thread is running");
				return _result;
			}
		}

		public void Abort()
		{
			_worker.Abort();
		}

		public void Interrupt()
		{
			_worker.Interrupt();
		}

		public void Join()
		{
			_worker.Join();
		}

		public bool Join(TimeSpan timeout)
		{
			// Returns false if the thread has not ended within the timeout.
			return _worker.Join(timeout);
		}

		public bool Join(int millisecondsTimeout)
		{
			return _worker.Join(millisecondsTimeout);
		}

		///<summary>
		/// Resumes execution of associated thread.
		///</summary>
		public void Resume()
		{
			_worker.Resume();
		}

		///<summary>
		/// Suspends execution of associated thread.
		///</summary>
		public void Suspend()
		{
			_worker.Suspend();
		}

		public bool IsAlive
		{
			get
			{
				return _worker.IsAlive;
			}
		}

		public bool IsBackground
		{
			get
			{
				return _worker.IsBackground;
			}
			set
			{
				_worker.IsBackground = value;
			}
		}

		public bool IsThreadPoolThread
		{
			get
			{
				return _worker.IsThreadPoolThread;
			}
		}

		public string Name
		{
			get
			{
				// This is the Thread's own name, null until set here or until ThreadStub copies
				// the stored name at start.
				return _worker.Name;
			}
			set
			{
				_worker.Name = value;
			}
		}

		public ThreadPriority Priority
		{
			get
			{
				return _worker.Priority;
			}
			set
			{
				_worker.Priority = value;
			}
		}

		public ThreadState ThreadState
		{
			get
			{
				return _worker.ThreadState;
			}
		}

		#endregion
	}
}
