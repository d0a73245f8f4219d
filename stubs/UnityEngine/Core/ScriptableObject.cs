// Stand-in for Unity's UnityEngine.ScriptableObject: a data asset (loaded from Resources JSON or made by CreateInstance).
using System;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public ScriptableObject()
        {
        }

        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));

        public static ScriptableObject CreateInstance(Type type)
        {
            if (type == null || type.IsAbstract || !typeof(ScriptableObject).IsAssignableFrom(type))
            {
                Debug.LogError("ScriptableObject.CreateInstance: cannot create " + type);
                return null;
            }
            return (ScriptableObject)Activator.CreateInstance(type, true);
        }
    }
}
