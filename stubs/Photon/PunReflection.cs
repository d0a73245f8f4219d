// Stand-in for PUN's by-name calls: [PunRPC] lookup, OnPhotonSerializeView and OnPhotonInstantiate.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

internal static class PunReflection
{
    private const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
    private static readonly Dictionary<string, MethodInfo[]> byName = new Dictionary<string, MethodInfo[]>();
    private static readonly Dictionary<Type, MethodInfo> serializers = new Dictionary<Type, MethodInfo>();

    // Methods of that name on the type and its bases (private ones too), the most derived first, overrides once.
    private static MethodInfo[] Methods(Type type, string name, bool rpcOnly)
    {
        string key = type.AssemblyQualifiedName + "|" + name + "|" + rpcOnly;
        MethodInfo[] found;
        if (byName.TryGetValue(key, out found)) return found;
        var list = new List<MethodInfo>();
        for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
        {
            foreach (var method in t.GetMethods(Declared))
            {
                if (method.Name != name) continue;
                if (rpcOnly && !Attribute.IsDefined(method, typeof(PunRPC), true)) continue;
                var types = method.GetParameters().Select(p => p.ParameterType).ToArray();
                if (list.Any(m => m.GetParameters().Select(p => p.ParameterType).SequenceEqual(types))) continue;
                list.Add(method);
            }
        }
        found = list.ToArray();
        byName[key] = found;
        return found;
    }

    internal static MethodInfo[] RpcMethods(Type type, string name)
    {
        return Methods(type, name, true);
    }

    // The arguments to call the method with (PhotonMessageInfo appended when it asks for one), or null when they don't fit.
    internal static object[] Fit(MethodInfo method, object[] args, PhotonMessageInfo info)
    {
        var parameters = method.GetParameters();
        bool withInfo = parameters.Length == args.Length + 1 && parameters[args.Length].ParameterType == typeof(PhotonMessageInfo);
        if (parameters.Length != args.Length && !withInfo) return null;
        for (int i = 0; i < args.Length; i++)
        {
            if (!Fits(parameters[i].ParameterType, args[i])) return null;
        }
        if (!withInfo) return args;
        var result = new object[args.Length + 1];
        Array.Copy(args, result, args.Length);
        result[args.Length] = info;
        return result;
    }

    private static bool Fits(Type type, object value)
    {
        // Unlike PUN, which lets a null argument match any parameter type, this stub fits null
        // only to a reference or Nullable parameter, so a null sent for a plain value type finds
        // no method.
        if (value == null) return !type.IsValueType || Nullable.GetUnderlyingType(type) != null;
        return type.IsInstanceOfType(value);
    }

    internal static void Invoke(object target, MethodInfo method, object[] args)
    {
        try
        {
            method.Invoke(target, args);
        }
        catch (TargetInvocationException e)
        {
            Debug.LogException(e.InnerException ?? e);
        }
    }

    /// <summary>Calls the first method of that name whose parameters fit; false when there is none.</summary>
    internal static bool Call(object target, string name, params object[] args)
    {
        foreach (var method in Methods(target.GetType(), name, false))
        {
            var parameters = method.GetParameters();
            if (parameters.Length != args.Length) continue;
            bool fits = true;
            for (int i = 0; i < args.Length && fits; i++) fits = Fits(parameters[i].ParameterType, args[i]);
            if (!fits) continue;
            Invoke(target, method, args);
            return true;
        }
        return false;
    }

    internal static MethodInfo SerializeMethod(Type type)
    {
        MethodInfo method;
        if (serializers.TryGetValue(type, out method)) return method;
        method = Methods(type, "OnPhotonSerializeView", false).FirstOrDefault(m =>
        {
            var p = m.GetParameters();
            return p.Length == 2 && p[0].ParameterType == typeof(PhotonStream) && p[1].ParameterType == typeof(PhotonMessageInfo);
        });
        serializers[type] = method;
        return method;
    }

    internal static void Serialize(Component component, PhotonStream stream, PhotonMessageInfo info)
    {
        var method = SerializeMethod(component.GetType());
        if (method != null) Invoke(component, method, new object[] { stream, info });
    }
}
