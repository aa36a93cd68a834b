// Stand-in for Java.Lang, Java.Util, Java.IO, Java.Text, Java.Net and Java.Interop (the parts the app uses).
using System;
using System.Collections.Generic;

namespace Java.Lang
{
    public partial class Object
    {
        public Class Class => new Class(GetType());

        // Xamarin's boxing of .NET values as Java objects ((Object)5, (int)obj, (string)obj).
        sealed class Boxed : Object
        {
            internal readonly object Value;
            internal Boxed(object value) { Value = value; }
            public override string ToString() => Convert.ToString(Value, System.Globalization.CultureInfo.InvariantCulture);
            public override bool Equals(object o) => o is Boxed b && Equals(b.Value, Value);
            public override int GetHashCode() => Value.GetHashCode();
        }
        static T Unbox<T>(Object o) => o is Boxed b ? (T)Convert.ChangeType(b.Value, typeof(T)) : throw new InvalidCastException("not a boxed " + typeof(T).Name);
        public static implicit operator Object(int value) => new Boxed(value);
        public static implicit operator Object(string value) => value == null ? null : new String(value);
        public static explicit operator int(Object value) => Unbox<int>(value);
        public static explicit operator string(Object value) => value?.ToString();
    }

    public partial interface ICharSequence : IEnumerable<char> { }
    public sealed partial class String : Object, ICharSequence
    {
        readonly string value;
        public String(string value) { this.value = value ?? ""; }
        public int Length() => value.Length;
        public override string ToString() => value;
        public IEnumerator<char> GetEnumerator() => value.GetEnumerator();
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
        public static implicit operator String(string s) => s == null ? null : new String(s);
        public static implicit operator string(String s) => s?.value;
    }

    public partial class Throwable : System.Exception
    {
        public Throwable(string message) : base(message) { }
    }
    public partial class Exception : Throwable
    {
        public Exception(string message) : base(message) { }
    }
    public partial class RuntimeException : Exception
    {
        public RuntimeException(string message) : base(message) { }
    }
    public partial class NoSuchFieldException : Exception
    {
        public NoSuchFieldException(string message) : base(message) { }
    }

    public static partial class JavaSystem
    {
        public static long CurrentTimeMillis() => DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
    }

    // A class as reflection sees it: only the stand-in's .NET fields are there.
    public sealed partial class Class : Object
    {
        readonly Type type;
        internal Class(Type type) { this.type = type; }
        /// <summary>
        /// This is the .NET full name, with nested types joined by '+', not the Java class name
        /// Android would give.
        /// </summary>
        public string Name => type.FullName;
        public Reflect.Field GetDeclaredField(string name)
        {
            var f = type.GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly);
            return f != null ? new Reflect.Field(f) : throw new NoSuchFieldException(name);
        }
    }
}

namespace Java.Lang.Reflect
{
    public sealed partial class Field : Java.Lang.Object
    {
        readonly System.Reflection.FieldInfo field;
        internal Field(System.Reflection.FieldInfo field) { this.field = field; }
        public bool Accessible { get; set; }
        /// <summary>
        /// Accessible is ignored, so the value is written to any field, private or not, where Java
        /// throws IllegalAccessException on a field not made accessible. The value goes in as a
        /// .NET bool, so a field of another type throws ArgumentException.
        /// </summary>
        public void SetBoolean(Java.Lang.Object obj, bool z) => field.SetValue(obj, z);
    }
}

namespace Java.Util
{
    public sealed partial class Date : Java.Lang.Object { }
}

namespace Java.IO
{
    public partial class File : Java.Lang.Object
    {
        public File(string pathname) { Path = pathname; }
        public string Path { get; }
        public string AbsolutePath => System.IO.Path.GetFullPath(Path);
        public string Name => System.IO.Path.GetFileName(Path);
        public override string ToString() => Path;
    }
}

namespace Java.Text
{
    public partial class SimpleDateFormat : Java.Lang.Object { }
}

namespace Java.Net
{
    public sealed partial class URL : Java.Lang.Object { }
}

namespace Java.Interop
{
    [AttributeUsage(AttributeTargets.Method)]
    public sealed partial class ExportAttribute : Attribute { }
}
