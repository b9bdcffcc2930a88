// Stand-in for Java.Lang.Reflect (Mono.Android): java.lang.reflect.Field, and Class.GetDeclaredField that
// hands it out. There are no Java classes behind the peers, so a field is a plain slot that keeps what is
// set on it: one value for a static field (null target), one per target object otherwise.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Android.Runtime;

namespace Java.Lang
{
    public sealed partial class Class
    {
        /// <summary>The field of this class with that name; the same field each time it is asked for.</summary>
        public Java.Lang.Reflect.Field GetDeclaredField(string name) => Java.Lang.Reflect.Field.Declared(Type, name);
    }
}

namespace Java.Lang.Reflect
{
    [Register("java/lang/reflect/Field", DoNotGenerateAcw = true)]
    public sealed partial class Field : Java.Lang.Object
    {
        static readonly Dictionary<(System.Type?, string), Field> declared = new();

        internal static Field Declared(System.Type? declaringType, string name)
        {
            lock (declared)
            {
                if (!declared.TryGetValue((declaringType, name), out var field))
                    declared[(declaringType, name)] = field = new Field(name);
                return field;
            }
        }

        readonly ConditionalWeakTable<Java.Lang.Object, StrongBox<Java.Lang.Object?>> values = new();
        Java.Lang.Object? staticValue;

        Field(string name) { Name = name; }

        public string Name { get; }
        public bool Accessible { get; set; }

        public Java.Lang.Object? Get(Java.Lang.Object? obj)
        {
            if (obj == null) return staticValue;
            return values.TryGetValue(obj, out var box) ? box.Value : null;
        }

        public void Set(Java.Lang.Object? obj, Java.Lang.Object? value)
        {
            if (obj == null) staticValue = value;
            else values.AddOrUpdate(obj, new StrongBox<Java.Lang.Object?>(value));
        }
    }
}
