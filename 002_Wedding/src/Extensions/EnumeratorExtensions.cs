/*
 * Turns a non-generic sequence into a typed array whose element type is known only at run time.
 */
using System;
using System.Collections;
using System.Linq;
using System.Linq.Expressions;

namespace Wedding.Extensions
{
    public static class EnumeratorExtensions
    {
        public static Array ToArray(this IEnumerable source, Type type)
        {
            var source_param = Expression.Parameter(typeof(IEnumerable), "source");

            var cast_method = Expression.Call(

                typeof(Enumerable), 
                
                "Cast", 
                
                new Type[] { type },
                
                source_param);

            var to_array_method = Expression.Call(

                typeof(Enumerable),
                
                "ToArray", 
                
                new Type[] { type }, 
                
                cast_method);

            // The expression calls Enumerable.Cast and then ToArray with the given type, and it is
            // compiled on every call. Each element must cast to that type, or the call throws
            // InvalidCastException.
            var lambda = Expression.Lambda<Func<IEnumerable, Array>>(to_array_method, source_param);

            return lambda.Compile().Invoke(source);
        }
    }
}
