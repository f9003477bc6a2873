/*
 * Gives System.Type extension methods in call form, each one just returning the Type property of
 * the same name with no added logic.
 */
using System;
using System.Reflection;

namespace Wedding.TinyIoC {
    /// <summary>
    /// It has no access modifier, so it is internal and only code in this assembly sees these
    /// methods.
    /// </summary>
    static class ReverseTypeExtender {
        public static bool IsClass(this Type type)
        {
            return type.IsClass;
        }

        public static bool IsAbstract(this Type type) {
            return type.IsAbstract;
        }

        public static bool IsInterface(this Type type) {
            return type.IsInterface;
        }

        public static bool IsPrimitive(this Type type) {
            return type.IsPrimitive;
        }

        public static bool IsValueType(this Type type) {
            return type.IsValueType;
        }

        public static bool IsGenericType(this Type type) {
            return type.IsGenericType;
        }

        public static bool IsGenericParameter(this Type type)
        {
            return type.IsGenericParameter;
        }

        public static bool IsGenericTypeDefinition(this Type type) {
            return type.IsGenericTypeDefinition;
        }

        /// <summary>
        /// Type.BaseType, and so this method, gives null for System.Object and for interfaces, so a
        /// walk up the base chain must stop on null.
        /// </summary>
        public static Type BaseType(this Type type) {
            return type.BaseType;
        }

        public static Assembly Assembly(this Type type) {
            return type.Assembly;
        }
    }
}
