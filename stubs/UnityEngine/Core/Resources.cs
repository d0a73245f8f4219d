// Stand-in for Unity's UnityEngine.Resources: registered prefabs, JSON ScriptableObjects, TextAssets and blank art, cached per path.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);

        internal static void ClearCache() => cache.Clear();

        public static Object Load(string path) => Load(path, typeof(Object));

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        public static Object Load(string path, Type systemTypeInstance)
        {
            Type type = systemTypeInstance ?? typeof(Object);
            path = path.Replace('\\', '/');
            Object found = Find(path, type);
            if (found is GameObject go && type != typeof(GameObject) && typeof(Component).IsAssignableFrom(type))
            {
                found = go.GetComponent(type);
            }
            if (found != null && type.IsInstanceOfType(found))
            {
                return found;
            }
            // Suppose nothing of an art type is found at the path, or what is found is of another
            // type. This stub then returns a blank object, cached per path and type. Unity's Load
            // gives null in that case.
            if (Engine.IsArt(type))
            {
                string key = path + "|" + type.FullName;
                if (!cache.TryGetValue(key, out Object blank))
                {
                    blank = Engine.Blank(type, Path.GetFileName(path));
                    cache[key] = blank;
                }
                return blank;
            }
            if (found == null)
            {
                // Unity's Load returns null here without logging anything, while this stub logs a
                // warning.
                Debug.LogWarning("Resources.Load: nothing at '" + path + "' for " + type.Name);
            }
            return null;
        }

        private static Object Find(string path, Type type)
        {
            if (Engine.HasPrefab(path))
            {
                return Engine.Prefab(path);
            }
            bool wantsText = type == typeof(TextAsset);
            if (cache.TryGetValue(path, out Object cached) && (!wantsText || cached is TextAsset))
            {
                return cached;
            }
            if (wantsText && cache.TryGetValue(path + "|text", out cached))
            {
                return cached;
            }
            string full = Path.Combine(Engine.ResourcesFolder, path);
            string dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir))
            {
                return null;
            }
            string json = full + ".json";
            if (File.Exists(json) && !wantsText)
            {
                try
                {
                    return LoadScriptable(json, path, type);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    return null;
                }
            }
            // Any file with this name and an extension other than .meta is read as a TextAsset
            // here. Unity gives TextAssets only for its text-asset extensions, so an image, for
            // example, loads as a texture there.
            string file = File.Exists(json) ? json : Directory.GetFiles(dir, Path.GetFileName(full) + ".*").Where(f => !f.EndsWith(".meta")).OrderBy(f => f, StringComparer.Ordinal).FirstOrDefault();
            if (file == null)
            {
                return null;
            }
            TextAsset text = new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileName(path) };
            cache[file == json ? path + "|text" : path] = text;
            return text;
        }

        private static Object LoadScriptable(string file, string path, Type asked)
        {
            JObject json = JObject.Parse(File.ReadAllText(file));
            string typeName = (string)json["$type"];
            Type type = typeName == null ? asked : FindType(typeName);
            if (type == null || type.IsAbstract || !typeof(ScriptableObject).IsAssignableFrom(type))
            {
                Debug.LogError("Resources.Load('" + path + "'): no ScriptableObject type '" + (typeName ?? asked.FullName) + "'");
                return null;
            }
            ScriptableObject asset = ScriptableObject.CreateInstance(type);
            asset.name = Path.GetFileName(path);
            cache[path] = asset;
            Serialized.FillFromJson(asset, json);
            return asset;
        }

        private static Type FindType(string name)
        {
            Type t = typeof(Resources).Assembly.GetType(name) ?? Type.GetType(name);
            if (t != null)
            {
                return t;
            }
            foreach (System.Reflection.Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                t = a.GetType(name);
                if (t != null)
                {
                    return t;
                }
            }
            return null;
        }
    }
}
