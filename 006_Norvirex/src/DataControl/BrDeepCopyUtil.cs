/*
 * Deep-copies an object graph by reflection through the DeepCloneForDataControl extension. Each
 * call builds a fresh processor with its own table of copies keyed by reference identity, so
 * references that are shared inside one original stay shared inside its copy.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace Norvirex.DataControl
{
    /// <summary>
    /// A Util class providing deepCopy.
    /// </summary>
    internal static class BrDeepCopyUtil
    {
        /// <summary>
        /// Deep copy of every field in the graph, public or not, as binary serialisation made it;
        /// an object reached twice is copied once.
        /// </summary>
        public static T DeepCloneForDataControl<T>( this T origin )
        {
            return CreateDeepCopyProcessor().DeepCopyProcess(origin);
        }

        private static IBrDeepCopyProcessor CreateDeepCopyProcessor()
        {
            return new DeepCopyProcessorImpl();
        }
    }

    internal class DeepCopyProcessorImpl : IBrDeepCopyProcessor
    {
        public T DeepCopyProcess<T>( T origin )
        {
            return (T)Copy(origin, new Dictionary<object, object>(ReferenceEqualityComparer.Instance));
        }

        private static object Copy(object origin, Dictionary<object, object> copies)
        {
            if (origin == null) { return null; }
            Type type = origin.GetType();
            // These values are not duplicated; the copy refers to the same instances as the
            // original.
            if (type.IsPrimitive || type.IsEnum || origin is string || origin is decimal || origin is Type || origin is Delegate) { return origin; }
            object copy;
            if (copies.TryGetValue(origin, out copy)) { return copy; }
            if (origin is Array array)
            {
                // Clone keeps the element type, rank and lower bounds, and each element is then
                // replaced by its own deep copy.
                Array arrayCopy = (Array)array.Clone();
                copies[origin] = arrayCopy;
                int[] index = new int[array.Rank];
                for (long i = 0; i < array.LongLength; i++)
                {
                    long rest = i;
                    // Turns the flat position i into indices, with the last dimension changing
                    // fastest and each lower bound added. Example: for a 2x3 array with zero
                    // bounds, i = 4 gives index[1] = 4 % 3 = 1 and rest 1, then index[0] = 1 % 2 =
                    // 1, so the element is at [1,1].
                    for (int d = array.Rank - 1; d >= 0; d--) { index[d] = (int)(rest % array.GetLength(d)) + array.GetLowerBound(d); rest /= array.GetLength(d); }
                    arrayCopy.SetValue(Copy(array.GetValue(index), copies), index);
                }
                return arrayCopy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Dictionary<,>))
            {
                // Rebuilt entry by entry, since a copied key may hash differently from its origin.
                IDictionary dictionaryCopy = (IDictionary)Activator.CreateInstance(type, type.GetProperty("Comparer").GetValue(origin));
                copies[origin] = dictionaryCopy;
                foreach (DictionaryEntry entry in (IDictionary)origin) { dictionaryCopy.Add(Copy(entry.Key, copies), Copy(entry.Value, copies)); }
                return dictionaryCopy;
            }
            // GetUninitializedObject runs no constructor, so the fields hold only the copied
            // values.
            copy = RuntimeHelpers.GetUninitializedObject(type);
            // Registering the copy before its fields are filled lets a reference cycle back to
            // origin resolve to this copy; arrays and dictionaries above are registered the same
            // way.
            copies[origin] = copy;
            for (Type t = type; t != null; t = t.BaseType)
            {
                // DeclaredOnly on each type up the BaseType chain reaches the private fields of
                // every base class, each exactly once.
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    field.SetValue(copy, Copy(field.GetValue(origin), copies));
                }
            }
            return copy;
        }
    }
}
