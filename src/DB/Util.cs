/*
 * Provides a shared empty byte array and an empty char array, together with a delegate bound
 * through reflection when the type is first used.
 */
using System;
using System.Reflection;

namespace RenreTix.DB
{
    public static class Util
    {
        public static readonly byte[] EmptyBytes = new byte[0];
        public static readonly char[] EmptyChars = new char[0];

        internal delegate string AllocString(int length);

        internal static readonly AllocString FastAllocateString;

        static Util()
        {
               // GetMethod returns null if no non-public static string method of that name takes
               // an int. CreateDelegate then throws, and the type initializer fails on any first
               // use of Util, including EmptyBytes.
               FastAllocateString = (AllocString)Delegate.CreateDelegate(
                typeof(AllocString),
                typeof(string).GetMethod("FastAllocateString",
                        BindingFlags.Static | BindingFlags.NonPublic, null,
                        new Type[] { typeof(int) }, null));
        }
    }
}
