// Stand-in for Java.Lang (the Android host): the Java base types the Droid head names. There are
// no Java classes here, so looking one up fails as it does for a missing class.
using System;

namespace Java.Lang
{
    public class Object : IDisposable
    {
        public void Dispose()
        {
        }
    }

    public sealed class Class : Object
    {
        private readonly string _name;

        private Class(string name)
        {
            _name = name;
        }

        public static Class FromType(Type type) => new Class(type.FullName);

        /// <summary>
        /// Throws for any parameter list, even one a Java constructor would match; Java throws
        /// NoSuchMethodException only when no constructor matches.
        /// </summary>
        public Reflect.Constructor GetConstructor(params Class[] parameterTypes) => throw new NoSuchMethodException(_name + ".<init>");
    }

    public class ClassLoader : Object
    {
        public Class LoadClass(string name) => throw new ClassNotFoundException(name);
    }

    public class Throwable : System.Exception
    {
        public Throwable()
        {
        }

        public Throwable(string message, System.Exception innerException = null) : base(message, innerException)
        {
        }

        public static Throwable FromException(System.Exception exception) => exception as Throwable ?? new Throwable(exception.Message, exception);
    }

    public class Exception : Throwable
    {
        public Exception()
        {
        }

        public Exception(string message) : base(message)
        {
        }
    }

    public class ClassNotFoundException : Exception
    {
        public ClassNotFoundException(string message) : base(message)
        {
        }
    }

    public class NoSuchMethodException : Exception
    {
        public NoSuchMethodException(string message) : base(message)
        {
        }
    }

    public class SecurityException : Exception
    {
    }

    public class IllegalArgumentException : Exception
    {
    }

    public class InstantiationException : Exception
    {
    }

    public class IllegalAccessException : Exception
    {
    }

    public class ClassCastException : Exception
    {
    }

    public static class JavaSystem
    {
        public static long CurrentTimeMillis() => DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
    }
}

namespace Java.Lang.Reflect
{
    public sealed class Constructor : Object
    {
        private Constructor()
        {
        }

        /// <summary>
        /// Always throws here, where Java builds and returns a new instance.
        /// </summary>
        public Object NewInstance(params Object[] args) => throw new InstantiationException();
    }

    public class InvocationTargetException : Exception
    {
    }
}
