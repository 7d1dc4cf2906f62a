// Stand-in for Unity's serializer, as far as the game depends on it: serialized fields (public or
// [SerializeField]) of lists, arrays, events and [Serializable] classes are never null, and a copy made
// by Instantiate gets its own deep copy of them, with references into the copied hierarchy pointed at
// their copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    static class Serializer
    {
        static readonly object Skip = new object();

        static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsInitOnly && !f.IsNotSerialized)
                        yield return f;
        }

        static bool Composite(Type t)
        {
            return t.IsSerializable && !t.IsPrimitive && !t.IsEnum && t != typeof(string) && !typeof(Object).IsAssignableFrom(t) && t.Assembly != typeof(Object).Assembly && !typeof(Delegate).IsAssignableFrom(t)
                || t == typeof(Events.UnityEvent);
        }

        internal static void FillDefaults(object target, int depth = 0)
        {
            // Filling stops eight levels down, while Unity's serializer goes to a depth of ten.
            if (depth > 7) return;
            foreach (var f in Fields(target.GetType()))
            {
                Type t = f.FieldType;
                object v = f.GetValue(target);
                if (v == null && t.IsArray) f.SetValue(target, Array.CreateInstance(t.GetElementType(), 0));
                else if (v == null && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(target, Activator.CreateInstance(t));
                else if (v == null && t == typeof(string)) f.SetValue(target, "");
                else if (Composite(t) && !t.IsAbstract && (t.IsValueType || t.GetConstructor(Type.EmptyTypes) != null))
                {
                    v = v ?? Activator.CreateInstance(t);
                    FillDefaults(v, depth + 1);
                    f.SetValue(target, v);
                }
            }
        }

        internal static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            foreach (var f in Fields(from.GetType()))
            {
                object v = Copy(f.GetValue(from), f.FieldType, map);
                if (v != Skip) f.SetValue(to, v);
            }
            if (from is Behaviour b) ((Behaviour)to).enabled = b.enabled;
        }

        static object Copy(object v, Type t, Dictionary<object, object> map)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out var mapped) ? mapped : o;
            Type vt = v.GetType();
            if (vt.IsPrimitive || vt.IsEnum || v is string || vt.IsValueType && vt.Assembly == typeof(Object).Assembly) return v;
            if (v is Array a)
            {
                var copy = Array.CreateInstance(vt.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(Copy(a.GetValue(i), vt.GetElementType(), map), i);
                return copy;
            }
            if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>))
            {
                var copy = (IList)Activator.CreateInstance(vt);
                foreach (var e in (IList)v)
                {
                    var c = Copy(e, vt.GetGenericArguments()[0], map);
                    if (c != Skip) copy.Add(c);
                }
                return copy;
            }
            if (!Composite(vt)) return Skip;
            // The value's own runtime type is built, so a subclass stored in a field keeps its
            // type through the copy, while Unity serializes by the field's declared type.
            object made = vt.IsValueType ? Activator.CreateInstance(vt) : Activator.CreateInstance(vt, true);
            CopyFields(v, made, map);
            return made;
        }
    }
}
