// The stand-in phone (the device these machines lack): it starts the Android head's launcher
// activity, runs the UI loop on this thread, prints the screen whenever it changes and reads one
// command a line from standard input (see README).
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Reflection;
using System.Threading;
using Android.App;
using Android.OS;

namespace Device
{
    public static class Program
    {
        public static int Main()
        {
            Looper.Prepare();
            var launcher = Assembly.Load("Wedding.Droid").GetTypes()
                .First(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
            Activity.Launch(launcher);

            var lines = new BlockingCollection<string>();
            new Thread(() =>
            {
                string line;
                while ((line = Console.ReadLine()) != null)
                    lines.Add(line);
                lines.CompleteAdding();
            }) { IsBackground = true }.Start();

            var screen = new Screen();
            while (!Looper.MainLooper.IsQuitting)
            {
                Settle();
                screen.PrintIfChanged();
                if (lines.TryTake(out var command, 50))
                {
                    Console.WriteLine("> " + command);
                    if (!screen.Execute(command))
                        break;
                }
                else if (lines.IsCompleted)
                {
                    break;
                }
            }

            return 0;
        }

        /// <summary>
        /// Runs the main looper until the app is idle: no message due, no thread pool work waiting
        /// or running, and nothing run on either for a short while.
        /// </summary>
        public static void Settle()
        {
            var looper = Looper.MainLooper;
            var quietSince = DateTime.UtcNow;
            var started = quietSince;
            long done = ThreadPool.CompletedWorkItemCount;
            while (!looper.IsQuitting && DateTime.UtcNow - started < TimeSpan.FromSeconds(20))
            {
                ThreadPool.GetAvailableThreads(out int idleWorkers, out _);
                ThreadPool.GetMaxThreads(out int workers, out _);
                if (looper.RunOnce(TimeSpan.FromMilliseconds(10)) || idleWorkers < workers || ThreadPool.PendingWorkItemCount > 0
                    || ThreadPool.CompletedWorkItemCount != done)
                {
                    done = ThreadPool.CompletedWorkItemCount;
                    quietSince = DateTime.UtcNow;
                }
                else if (DateTime.UtcNow - quietSince > TimeSpan.FromMilliseconds(200))
                {
                    return;
                }
            }
        }
    }
}
