// Stand-in for the serialized references of scene and prefab files: fills empty leaf fields with plain objects (part of Engine).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static partial class Engine
    {
        private enum Leaf { None, GameObject, Transform, Component, Asset }

        private static readonly Dictionary<Type, Leaf> leafKinds = new Dictionary<Type, Leaf>();
        private static readonly HashSet<string> notLeaves = new HashSet<string>
        {
            "Component", "Behaviour", "MonoBehaviour", "Graphic", "MaskableGraphic", "Selectable", "Renderer", "Collider",
        };
        private static readonly HashSet<string> artTypes = new HashSet<string>
        {
            "UnityEngine.Sprite", "UnityEngine.Texture", "UnityEngine.Texture2D", "UnityEngine.Material", "UnityEngine.Mesh", "UnityEngine.AudioClip",
        };

        private static Leaf LeafOf(Type t)
        {
            if (leafKinds.TryGetValue(t, out Leaf kind))
            {
                return kind;
            }
            if (t == typeof(GameObject))
            {
                kind = Leaf.GameObject;
            }
            else if (t == typeof(Transform) || t == typeof(RectTransform))
            {
                kind = Leaf.Transform;
            }
            else if (artTypes.Contains(t.FullName) && !t.IsAbstract)
            {
                kind = Leaf.Asset;
            }
            else if (typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && !notLeaves.Contains(t.Name) && (t.Namespace == "UnityEngine" || t.Namespace == "UnityEngine.UI"))
            {
                kind = Leaf.Component;
            }
            leafKinds[t] = kind;
            return kind;
        }

        /// <summary>Whether a type is art that Resources gives as a blank placeholder when no file exists.</summary>
        internal static bool IsArt(Type t)
        {
            if (t.IsAbstract)
            {
                return false;
            }
            if (artTypes.Contains(t.FullName) || t.FullName == "UnityEngine.RenderTexture")
            {
                return true;
            }
            string ns = t.Namespace ?? "";
            return typeof(ScriptableObject).IsAssignableFrom(t) && ns.Length > 0 && !ns.StartsWith("FurFight") && !ns.StartsWith("ValviLix");
        }

        /// <summary>A blank object of type t (parameterless constructor, else the shortest one with default arguments).</summary>
        internal static Object Blank(Type t, string name)
        {
            Object o;
            ConstructorInfo ctor = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (ctor != null)
            {
                o = (Object)ctor.Invoke(null);
            }
            else
            {
                ctor = t.GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).OrderBy(c => c.GetParameters().Length).First();
                o = (Object)ctor.Invoke(ctor.GetParameters().Select(p => p.ParameterType.IsValueType ? Activator.CreateInstance(p.ParameterType) : null).ToArray());
            }
            o.objName = name;
            return o;
        }

        /// <summary>
        /// Fills each null serialized field of a Unity leaf type (GameObject, Transform, RectTransform, a concrete
        /// UnityEngine / UnityEngine.UI component, Sprite, Texture, Material, Mesh, AudioClip) of the game's
        /// MonoBehaviours in this hierarchy: a new child GameObject named after the field (carrying that component),
        /// or a blank asset. Base-typed fields, game types and collections are left alone.
        /// </summary>
        public static void FillLeaves(GameObject root)
        {
            foreach (GameObject go in Subtree(root, false))
            {
                FillLeavesOf(go);
            }
        }

        private static void FillLeavesOf(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (!(c is MonoBehaviour) || c.destroyed || (c.GetType().Namespace ?? "").StartsWith("UnityEngine"))
                {
                    continue;
                }
                foreach (FieldInfo f in Serialized.Fields(c.GetType()))
                {
                    Leaf kind = LeafOf(f.FieldType);
                    if (kind != Leaf.None && f.GetValue(c) as Object == null)
                    {
                        try
                        {
                            f.SetValue(c, MakeLeaf(go, f.Name, f.FieldType, kind));
                        }
                        catch (Exception e)
                        {
                            Debug.LogException(e.InnerException ?? e);
                        }
                    }
                }
            }
        }

        private static Object MakeLeaf(GameObject owner, string name, Type type, Leaf kind)
        {
            if (kind == Leaf.Asset)
            {
                return Blank(type, name);
            }
            bool ui = type == typeof(RectTransform) || owner.tf is RectTransform || type.Namespace == "UnityEngine.UI" || type.Name == "Canvas";
            GameObject child = new GameObject(name, ui, CreationScene);
            child.tf.SetParent(owner.tf, false);
            switch (kind)
            {
                case Leaf.GameObject:
                    return child;
                case Leaf.Transform:
                    return child.tf;
                default:
                    return child.AddComponent(type);
            }
        }
    }
}
