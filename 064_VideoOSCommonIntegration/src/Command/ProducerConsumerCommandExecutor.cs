using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

namespace VideoOS.Common.Integration.Command
{
    /// <summary>
    /// Features in this class are:
    /// 1) the consumer will monitor the Queue to know when to add more consumers.
    /// 2) the ExitRequested flag is used to tell threads to exit
    /// 3) the consumer thread utilizes some features of ConcurrentQueue so that the locks supported are minimized.
    /// </summary>
    public class ProducerConsumerCommandExecutor : ICommandExecutor
    {
        /// <summary>
        /// The consumer is static, so every executor instance shares one thread pool, one queue and
        /// one wake-up event.
        /// </summary>
        private static readonly Consumer _myConsumer = new Consumer();

        /// <summary>
        /// MaxThreads is compared once per AddConsumerThreads call, before adding. A request for
        /// several threads can pass it; the monitor only ever asks for one.
        /// </summary>
        public static int MaxThreads { get; set; } = 100;
        public static int MinThreads { get; set; } = 2;
        /// <summary>
        /// The value is in milliseconds and is read on every monitor pass, so a change applies from
        /// the next tick.
        /// </summary>
        public static int MonitorInterval { get; set; } = 100; //100 ms

        /// <summary>
        /// This flag is per instance, while the pool it starts is shared.
        /// </summary>
        private bool _isStarted;

        internal class Consumer : ProducerConsumerSharedData<Action>
        {
            private static readonly object _padLock = new object();

            private bool _monitorExitRequested;
            /// <summary>
            /// _allExitRequested makes every consumer leave at its next check. Only RemoveThreads
            /// with no argument sets it.
            /// </summary>
            private bool _allExitRequested;

            /// <summary>
            /// Each running consumer has an entry; true asks it to exit after its current item. The
            /// entry is removed when the thread ends.
            /// </summary>
            private readonly Dictionary<ThreadInfo, bool> _exitRequested = new Dictionary<ThreadInfo, bool>();

            /// <summary>
            /// The counter only grows, so each thread name is unique.
            /// </summary>
            private uint _threadNumber;

            //Only used for monitoring the state of threads.
            private int _maxThreadsReached;
            /// <summary>
            /// The list holds threads counted as active. A removed thread leaves the list at once
            /// but may still be finishing an item.
            /// </summary>
            private readonly List<ThreadInfo> _consumerThreads;

            public Consumer()
            {
                _consumerThreads = new List<ThreadInfo>();
            }

            // this is the monitor thread which handles the auto scaling of threads 
            // all decisions are based on number of enqueued items
            private void MonitorWorker()
            {
                while (!_monitorExitRequested)
                {
                    Thread.Sleep(MonitorInterval);
                    int consumerCount = _consumerThreads.Count;
                    // Math.Max avoids division by zero with no consumers. Example: 7 queued over 3
                    // consumers is 2.33, so one thread is added; 2 queued over 3 is 0.67, so one
                    // is removed if above MinThreads.
                    float itemsPerConsumer = (float)Queue.Count / Math.Max(1, consumerCount);
                    // With no consumers, itemsPerConsumer equals the queue length. Without this
                    // branch, one or two queued items would never start a thread.
                    if (Queue.Count > 0 && consumerCount == 0)
                    {
                        AddConsumerThreads(1);
                    }
                    else if (itemsPerConsumer > 2)
                    {
                        // At most one thread is added per tick. At 100 ms the pool grows by about
                        // ten threads a second.
                        AddConsumerThreads(1);
                    }
                    else if (itemsPerConsumer < 1 && consumerCount > MinThreads)
                    {
                        // The pool shrinks one thread per tick and this path never takes it below
                        // MinThreads. The pool starts at zero threads and grows only on demand.
                        RemoveThreads(1);
                    }
                    // Once idle, the monitor Sets then Resets OnHold to release waiting consumers
                    // once. It then blocks on OnHold itself until a producer enqueues, Stop is
                    // called or MonitorInterval elapses, so an item queued meanwhile is still seen.
                    if (Queue.Count == 0 && consumerCount <= MinThreads)
                    {
                        OnHold.Set(); //this will toggle for all threads
                        OnHold.Reset(); //the threads should process everything and sit idle now
                        // go into a deep sleep until needed
                        OnHold.WaitOne(MonitorInterval);
                    }
                }
            }
            public void AddConsumerThreads(int threadsCount)
            {
                lock (_padLock)
                {
                    // The cap is checked under the lock, so concurrent callers cannot both see
                    // room for the same slot.
                    if (_consumerThreads.Count < MaxThreads) // thread cap
                    {
                        for (int i = 0; i < threadsCount; i++)
                        {
                            var ti = new ThreadInfo(new Thread(ConsumerWorker)
                            {
                                Name = $"PCP:Consumer:{++_threadNumber:D5}#{_consumerThreads.Count}",
                                IsBackground = true
                            });
                            _consumerThreads.Add(ti);

                            // The entry must exist before Start. Otherwise HasExitRequest finds no
                            // entry and the new thread exits at once.
                            _exitRequested.Add(ti, false);
                            ti.Thread.Start(ti);
                        }

                        // This is a high-water mark only; no scaling decision reads it.
                        _maxThreadsReached = Math.Max(_maxThreadsReached, _consumerThreads.Count);
                    }
                }
            }

            private void WorkComplete(ThreadInfo ti)
            {
                lock (_padLock)
                {
                    // Dropping the entry keeps the dictionary from growing with finished threads.
                    _exitRequested.Remove(ti);
                }
            }

            private bool HasExitRequest(ThreadInfo ti)
            {
                lock (_padLock)
                {
                    if (_exitRequested.TryGetValue(ti, out bool exit))
                        return exit;

                    // A missing entry means exit, so an unregistered or finished thread never
                    // keeps running.
                    return true;
                }
            }

            private void ConsumerWorker(object userState)
            {
                // userState is the ThreadInfo given to Thread.Start. Any other value ends the
                // thread without registering work.
                var ti = userState as ThreadInfo;
                if (ti == null)
                {
                    return;
                }

                try
                {
                    // Exit requests are checked only between items, so a running command is never
                    // interrupted.
                    while (!HasExitRequest(ti))
                    {
                        if (_allExitRequested)
                            break;

                        // this tests waits until there are items in the queue and dequeues one
                        if (Queue.TryDequeue(out Action itemToProcess))
                        {
                            //strongly typed method invocation
                            itemToProcess();
                            // Skipping the wait lets a thread drain the queue back to back.
                            continue;
                        }
                        // OnHold is manual reset and producers Reset it right after enqueueing, so
                        // a waiting thread is released during that short Set window, by Stop, or
                        // when MonitorInterval elapses so it checks the queue again.
                        OnHold.WaitOne(MonitorInterval); // dormant wait until awakened that queue has new items
                    }
                }
                catch (Exception ex)
                {
                    //only exceptions from the thread main (top level) function will cause this
                    Trace.WriteLine($"{DateTime.Now:o}:PCP::Error:: Thread[{ti.Thread.Name}]: {ex.ToString()}");
                    // The rethrow leaves the exception unhandled on this thread, which by default
                    // ends the process. The finally block still removes the entry first.
                    throw;
                }
                finally
                {
                    //thread tracking
                    WorkComplete(ti);
                }
            }

            /// <summary>
            /// -1 means all threads. Otherwise r must not exceed the list count, or the index below
            /// goes negative.
            /// </summary>
            private void RemoveThreads(int r = -1 /*all*/)
            {
                lock (_padLock)
                {
                    int current = _consumerThreads.Count;

                    if (r == -1)
                    {
                        // Setting this makes every consumer stop at its next check, including ones
                        // already marked.
                        _allExitRequested = true;
                        r = current;
                    }

                    for (int remove = 0; remove < r; remove++)
                    {
                        //Always remove the most recent (do not forget to subtract indexes by one)
                        var ti = _consumerThreads[current - remove - 1];
                        // The flag is set before the thread is dropped from the list, so the
                        // thread still finds its entry and exits after its current item.
                        _exitRequested[ti] = true;
                        _consumerThreads.Remove(ti);
                    }
                }
            }
            //starts the monitor thread
            public void Start()
            {
                _monitorExitRequested = false;
                _allExitRequested = false;
                OnHold.Reset();
                //the monitor thread is meant to sleep forever unless there are issues
                var monitor = new Thread(MonitorWorker) { Name = "Consumer Thread Monitor", IsBackground = true };
                // Only the monitor starts here; consumers are created later by the monitor as the
                // queue fills.
                monitor.Start();
            }

            //call this when you are done with the producer/consumer tasks to clean things up
            public void Stop()
            {
                // The flag is set first so the monitor leaves its loop once woken.
                _monitorExitRequested = true;
                RemoveThreads(); //remove all
                // OnHold stays set after this call, so neither the idle monitor nor the consumers
                // block again.
                OnHold.Set(); //extra wake up to exit all forced

            }
            private class ThreadInfo
            {
                public Thread Thread { get; }

                public ThreadInfo(Thread thread)
                {
                    Thread = thread;
                }
            }
        }

        internal class Producer : ProducerConsumerSharedData<Action>
        {
            //In this desgin the lock and the consumer event are used indirectly through this call
            public static void AddToQueue(Action itemToAdd)
            {
                // Waiting threads are released before the item lands. The Reset after Enqueue
                // closes the window again.
                OnHold.Set(); // ensure that all threads are awake (we do not want a thread that sees an empty queue while we are adding next item
                Queue.Enqueue(itemToAdd);
                OnHold.Reset(); // all threads now dormant unless they got a new chunk before reset event
            }

            // more overloaded method to deal with any type of T as long as the callback and data use the same type
            // this calls the callback with args from the queue
            public static void AddToQueue<T>(Action<T> itemToAdd, T data)
            {
                OnHold.Set();
                // The closure captures data at enqueue time; for a reference type the callback
                // gets that same object.
                Action item = () => itemToAdd(data);
                Queue.Enqueue(item);
                OnHold.Reset();
            }
        }

        public ProducerConsumerCommandExecutor()
        {
            // Starting in the constructor means a later explicit Start does nothing.
            Start();
        }

        #region Implementation of ICommandExecutor

        /// <summary>
        /// This will start the Command Executor. If it is already started this will do nothing.
        /// </summary>
        public void Start()
        {
            if (!_isStarted)
            {
                _isStarted = true;
                _myConsumer.Start();
            }
        }

        /// <summary>
        /// This will stop the Command Executor.
        /// </summary>
        /// <param name="timout">Not used.</param>
        public void Close(TimeSpan timout)
        {
            // The timeout is ignored and the call returns without waiting. Items left in the
            // static queue stay there.
            _myConsumer.Stop();
            _isStarted = false;
        }

        /// <summary>
        /// This will process the command. 
        /// </summary>
        /// <param name='command'>The command object.</param>
        /// <param name='state'>Command State.</param>
        /// <param name='commandHandler'>The handler that is part of this current extension.</param>
        /// <param name='responseSink'>Sink that will store a response if needed.</param>
        public void Process(CommandBase command, object state, ICommandHandler commandHandler, IResponseSink responseSink)
        {
            if (command == null)
            {
                // Only command is checked. commandHandler is dereferenced later on a consumer
                // thread, when the item runs.
                throw new ArgumentNullException(nameof(command));
            }
            // Process returns as soon as the item is queued. Items leave the queue in FIFO order,
            // but with several consumers they may finish in any order.
            Producer.AddToQueue(() =>
            {
                try
                {
                    commandHandler.Execute(command, state, responseSink);
                }
                catch (OutOfMemoryException)
                {
                    throw;
                }
                catch (Exception exception)
                {
                    CommandProcessor.LogUnhandledCommandHandlerException(command, exception);
                    responseSink.AddResponse(new ExceptionResponse(exception));
                }
            });
        }
        #endregion
    }
}
