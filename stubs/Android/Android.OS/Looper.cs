// Stand-in for Android's Looper and Handler (the Android host): the main thread's message queue.
// The thread that calls Looper.Prepare becomes the main thread; everything posted to the main
// looper, from any thread, runs there in order, delayed messages when they fall due.
using System;
using System.Collections.Generic;
using System.Threading;

namespace Android.OS
{
    public sealed class Looper
    {
        private readonly List<KeyValuePair<DateTime, Action>> _messages = new List<KeyValuePair<DateTime, Action>>();
        private readonly Thread _thread;
        private bool _quit;

        private Looper(Thread thread)
        {
            _thread = thread;
        }

        public static Looper MainLooper { get; private set; }

        /// <summary>
        /// Makes the calling thread the main thread, with a SynchronizationContext that posts here.
        /// </summary>
        public static void Prepare()
        {
            MainLooper = new Looper(Thread.CurrentThread);
            SynchronizationContext.SetSynchronizationContext(new LooperSynchronizationContext(MainLooper));
        }

        public bool IsCurrentThread => Thread.CurrentThread == _thread;

        /// <summary>
        /// How many times a message ran; a caller can tell from it whether anything happened.
        /// </summary>
        public long MessagesRun { get; private set; }

        public void Post(Action action, TimeSpan delay = default(TimeSpan))
        {
            lock (_messages)
            {
                var due = DateTime.UtcNow + delay;
                int index = _messages.FindIndex(m => m.Key > due);
                _messages.Insert(index < 0 ? _messages.Count : index, new KeyValuePair<DateTime, Action>(due, action));
                Monitor.PulseAll(_messages);
            }
        }

        /// <summary>
        /// Runs the next message that is due, waiting up to the timeout for one. False when none
        /// ran.
        /// </summary>
        public bool RunOnce(TimeSpan timeout)
        {
            Action action = null;
            lock (_messages)
            {
                var end = DateTime.UtcNow + timeout;
                while (!_quit)
                {
                    var now = DateTime.UtcNow;
                    if (_messages.Count > 0 && _messages[0].Key <= now)
                    {
                        action = _messages[0].Value;
                        _messages.RemoveAt(0);
                        break;
                    }
                    if (now >= end)
                        break;
                    var wait = end - now;
                    if (_messages.Count > 0 && _messages[0].Key - now < wait)
                        wait = _messages[0].Key - now;
                    Monitor.Wait(_messages, wait);
                }
            }

            if (action == null)
                return false;
            action();
            MessagesRun++;
            return true;
        }

        /// <summary>
        /// True when a message is due now.
        /// </summary>
        public bool HasDueMessages
        {
            get
            {
                lock (_messages)
                {
                    return _messages.Count > 0 && _messages[0].Key <= DateTime.UtcNow;
                }
            }
        }

        public bool IsQuitting => _quit;

        public static void Loop()
        {
            while (!MainLooper._quit)
                MainLooper.RunOnce(TimeSpan.FromSeconds(1));
        }

        public void Quit()
        {
            lock (_messages)
            {
                _quit = true;
                Monitor.PulseAll(_messages);
            }
        }

        private sealed class LooperSynchronizationContext : SynchronizationContext
        {
            private readonly Looper _looper;

            public LooperSynchronizationContext(Looper looper)
            {
                _looper = looper;
            }

            public override void Post(SendOrPostCallback d, object state) => _looper.Post(() => d(state));

            public override void Send(SendOrPostCallback d, object state)
            {
                if (_looper.IsCurrentThread)
                {
                    d(state);
                    return;
                }
                using (var done = new ManualResetEventSlim())
                {
                    _looper.Post(() => { d(state); done.Set(); });
                    done.Wait();
                }
            }

            public override SynchronizationContext CreateCopy() => this;
        }
    }

    public class Handler
    {
        private readonly Looper _looper;

        public Handler(Looper looper)
        {
            _looper = looper;
        }

        public bool Post(Action action)
        {
            _looper.Post(action);
            return true;
        }
    }
}
