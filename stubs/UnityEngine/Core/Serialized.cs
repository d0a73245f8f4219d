// Stand-in for Unity's serializer: which fields it keeps, copying them (Instantiate) and reading them from JSON (Resources).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    internal static class Serialized
    {
        /// <summary>Returned by Copy when a value is not serialized: the target keeps its own.</summary>
        internal static readonly object Skip = new object();

        private static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
        private static readonly Dictionary<Type, bool> plainCache = new Dictionary<Type, bool>();
        private static readonly MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
        private static readonly HashSet<Type> engineBases = new HashSet<Type>
        {
            typeof(object), typeof(ValueType), typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour),
            typeof(ScriptableObject), typeof(Transform), typeof(RectTransform), typeof(GameObject),
        };

        private static bool IsEngineType(Type t) => t.Namespace != null && t.Namespace.StartsWith("UnityEngine", StringComparison.Ordinal);

        /// <summary>
        /// The serialized fields of a type, base classes' private ones included. Game types follow Unity's rules
        /// (public or [SerializeField], of a serializable type); the engine stand-ins' own types keep all their state.
        /// Never: static, const, readonly, [NonSerialized] or delegate fields.
        /// </summary>
        internal static FieldInfo[] Fields(Type type)
        {
            if (fieldCache.TryGetValue(type, out FieldInfo[] found))
            {
                return found;
            }
            List<FieldInfo> list = new List<FieldInfo>();
            for (Type t = type; t != null && !engineBases.Contains(t); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false) || typeof(Delegate).IsAssignableFrom(f.FieldType))
                    {
                        continue;
                    }
                    if (IsEngineType(t) || ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && IsSerializable(f.FieldType, true)))
                    {
                        list.Add(f);
                    }
                }
            }
            found = list.ToArray();
            fieldCache[type] = found;
            return found;
        }

        /// <summary>Unity never leaves a serialized array or list of a game component null: a new component gets empty ones.</summary>
        internal static void EmptyCollections(Component component)
        {
            if (IsEngineType(component.GetType()))
            {
                return;
            }
            foreach (FieldInfo f in Fields(component.GetType()))
            {
                Type element = ElementType(f.FieldType);
                if (element != null && f.GetValue(component) == null)
                {
                    f.SetValue(component, f.FieldType.IsArray ? Array.CreateInstance(element, 0) : Activator.CreateInstance(f.FieldType));
                }
            }
        }

        private static Type ElementType(Type t)
        {
            if (t.IsArray)
            {
                return t.GetArrayRank() == 1 ? t.GetElementType() : null;
            }
            return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;
        }

        private static bool IsSerializable(Type t, bool allowCollection)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
            {
                return true;
            }
            Type element = ElementType(t);
            if (element != null)
            {
                return allowCollection && IsSerializable(element, false);
            }
            if (t.IsAbstract || t.IsInterface || typeof(Delegate).IsAssignableFrom(t) || (t.Namespace ?? "").StartsWith("System", StringComparison.Ordinal))
            {
                return false;
            }
            return IsEngineType(t) || t.IsDefined(typeof(SerializableAttribute), false);
        }

        /// <summary>A struct with no references inside: its boxed value can be stored as is.</summary>
        private static bool IsPlain(Type t)
        {
            if (!plainCache.TryGetValue(t, out bool plain))
            {
                plainCache[t] = true;
                plain = Array.TrueForAll(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic),
                    f => f.FieldType.IsPrimitive || f.FieldType.IsEnum || (f.FieldType.IsValueType && IsPlain(f.FieldType)));
                plainCache[t] = plain;
            }
            return plain;
        }

        /// <summary>A copy of a serialized value: Objects remapped through map, collections and serializable values copied deeply.</summary>
        internal static object Copy(object value, Dictionary<Object, Object> map, int depth = 0)
        {
            switch (value)
            {
                // A null field stays null in the copy. Unity's serializer does not keep null for
                // fields of custom serializable classes and gives them a new default instance
                // instead.
                case null:
                    return null;
                case Object o:
                    return map.TryGetValue(o, out Object mapped) ? mapped : o;
                case string _:
                    return value;
            }
            Type t = value.GetType();
            if (t.IsPrimitive || t.IsEnum || (t.IsValueType && IsPlain(t)))
            {
                return value;
            }
            if (depth > 10)
            {
                return Skip;
            }
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    object v = Copy(array.GetValue(i), map, depth + 1);
                    copy.SetValue(v == Skip ? array.GetValue(i) : v, i);
                }
                return copy;
            }
            if (ElementType(t) != null)
            {
                IList copy = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)value)
                {
                    object v = Copy(item, map, depth + 1);
                    copy.Add(v == Skip ? item : v);
                }
                return copy;
            }
            if (!IsSerializable(t, false))
            {
                return Skip;
            }
            object target = t.IsValueType ? memberwiseClone.Invoke(value, null) : New(t);
            CopyFields(value, target, map, depth + 1);
            return target;
        }

        internal static void CopyFields(object source, object target, Dictionary<Object, Object> map, int depth = 0)
        {
            foreach (FieldInfo f in Fields(source.GetType()))
            {
                object v = Copy(f.GetValue(source), map, depth);
                if (v != Skip)
                {
                    f.SetValue(target, v);
                }
            }
        }

        /// <summary>A new instance through its parameterless constructor (field initializers run), else uninitialized.</summary>
        internal static object New(Type t)
        {
            try
            {
                return Activator.CreateInstance(t, true);
            }
            catch (MissingMethodException)
            {
                return RuntimeHelpers.GetUninitializedObject(t);
            }
        }

        /// <summary>Sets the serialized fields of target named in the JSON object (other fields keep their values).</summary>
        internal static void FillFromJson(object target, JObject json)
        {
            foreach (FieldInfo f in Fields(target.GetType()))
            {
                if (json.TryGetValue(f.Name, out JToken token))
                {
                    try
                    {
                        f.SetValue(target, FromJson(token, f.FieldType));
                    }
                    catch (Exception e)
                    {
                        Debug.LogError("JSON field " + target.GetType().Name + "." + f.Name + ": " + e.Message);
                    }
                }
            }
        }

        internal static object FromJson(JToken token, Type t)
        {
            if (token == null || token.Type == JTokenType.Null)
            {
                return t.IsValueType ? Activator.CreateInstance(t) : null;
            }
            if (typeof(Object).IsAssignableFrom(t))
            {
                return token.Type == JTokenType.String ? Resources.Load((string)token, t) : null;
            }
            if (t.IsEnum)
            {
                return token.Type == JTokenType.String ? Enum.Parse(t, (string)token, true) : Enum.ToObject(t, token.ToObject<long>());
            }
            if (t.IsPrimitive || t == typeof(string))
            {
                return token.ToObject(t);
            }
            Type element = ElementType(t);
            if (element != null && token is JArray items)
            {
                IList list = t.IsArray ? Array.CreateInstance(element, items.Count) : (IList)Activator.CreateInstance(t);
                for (int i = 0; i < items.Count; i++)
                {
                    object v = FromJson(items[i], element);
                    if (t.IsArray)
                    {
                        list[i] = v;
                    }
                    else
                    {
                        list.Add(v);
                    }
                }
                return list;
            }
            if (token is JObject obj && IsSerializable(t, false))
            {
                object target = t == typeof(Color) ? new Color(0f, 0f, 0f, 1f) : New(t);
                FillFromJson(target, obj);
                return target;
            }
            return token.ToObject(t);
        }
    }
}
