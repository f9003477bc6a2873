/*
 * Records the thread that calls Initialize as the main thread. After that, actions run inline on
 * that thread and are posted through Device.BeginInvokeOnMainThread from any other thread.
 * Initialize must first run on the UI thread; until then, MainThreadId is 0 and every action is
 * posted.
 */
using System;

namespace Wedding.Helpers
{
    public static class ThreadHelper
    {
        public static int MainThreadId { get; private set; }

        public static void Initialize() => MainThreadId = Environment.CurrentManagedThreadId;
        
        public static bool IsOnMainThread
        {
            get { return Environment.CurrentManagedThreadId == MainThreadId; }
        }

        public static void RunOnMainThread(Action function)
        {
            if (IsOnMainThread)
            {
                function();
                return;
            }

            Xamarin.Forms.Device.BeginInvokeOnMainThread(function);
        }  
    }
}
