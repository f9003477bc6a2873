// Stand-in for Android.Runtime and Android.Content.PM (the Android host): the binding attributes,
// the Java-side crash event and the enums that the Droid head names.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Android.Runtime
{
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public sealed class GeneratedEnumAttribute : Attribute
    {
    }

    public class RaiseThrowableEventArgs : EventArgs
    {
        public RaiseThrowableEventArgs(Exception exception)
        {
            Exception = exception;
        }

        public Exception Exception { get; }
    }

    public static class AndroidEnvironment
    {
        /// <summary>
        /// Raised for an uncaught Java exception; there is no Java side here, so it is never raised.
        /// </summary>
        public static event EventHandler<RaiseThrowableEventArgs> UnhandledExceptionRaiser
        {
            add { }
            remove { }
        }
    }

    public static class ResourceIdManager
    {
        public static void UpdateIdValues()
        {
        }
    }

    /// <summary>
    /// A list that is only added to, safe to read and add from any thread; enumerating it walks
    /// the items that were there when it started.
    /// </summary>
    internal sealed class AppendOnlyList<T> : IReadOnlyList<T>
    {
        private readonly List<T> _items = new List<T>();

        public int Count
        {
            get { lock (_items) return _items.Count; }
        }

        public T this[int index]
        {
            get { lock (_items) return _items[index]; }
        }

        public void Add(T item)
        {
            lock (_items)
                _items.Add(item);
        }

        public IEnumerator<T> GetEnumerator()
        {
            for (int i = 0, count = Count; i < count; i++)
                yield return this[i];
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}

namespace Android.Content.PM
{
    public enum Permission
    {
        Denied = -1,
        Granted = 0
    }

    [Flags]
    public enum ConfigChanges
    {
        Orientation = 0x80,
        ScreenSize = 0x400
    }
}
