// Stand-in for Unity's Object.Instantiate: a deep copy of a hierarchy (or of an asset), references inside it remapped.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Copies a GameObject tree in two passes. CloneTree builds the objects and components and
    /// records each original-to-copy pair in map. CopyFields then copies the fields of the
    /// non-Transform components through map, so references inside the tree reach the copies. Awake
    /// and OnEnable follow only when the clone is active in a scene that gets messages.
    /// </summary>
    internal static class Cloner
    {
        internal static Object Clone(Object original, (Vector3 position, Quaternion rotation)? place)
        {
            if (original == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject source = original as GameObject ?? (original as Component)?.go;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            if (source == null)
            {
                Object copy = Engine.Blank(original.GetType(), original.objName + "(Clone)");
                Serialized.CopyFields(original, copy, map);
                return copy;
            }
            GameObject root = CloneTree(source, null, Engine.CreationScene, map);
            root.objName = source.objName + "(Clone)";
            if (place != null)
            {
                root.tf.localPosition = place.Value.position;
                root.tf.localRotation = place.Value.rotation;
            }
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component c && !(c is Transform))
                {
                    Serialized.CopyFields(c, pair.Value, map);
                }
            }
            if (Engine.Messaging(root) && root.activeInHierarchy)
            {
                foreach (GameObject g in Engine.Subtree(root, true))
                {
                    foreach (Component c in g.components.ToArray())
                    {
                        if (c is MonoBehaviour mb)
                        {
                            Engine.Wake(mb);
                        }
                    }
                }
            }
            return map[original];
        }

        private static GameObject CloneTree(GameObject source, Transform parent, SceneRec scene, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(source.objName, source.tf is RectTransform, scene);
            go.tag = source.tag;
            go.layer = source.layer;
            go.activeSelfFlag = source.activeSelfFlag;
            go.tf.CopyFrom(source.tf);
            if (parent != null)
            {
                go.tf.parentTf = parent;
                parent.children.Add(go.tf);
            }
            map[source] = go;
            map[source.tf] = go.tf;
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed)
                {
                    continue;
                }
                try
                {
                    Component copy = go.Attach(c.GetType());
                    if (c is Behaviour b)
                    {
                        ((Behaviour)copy).enabledFlag = b.enabledFlag;
                    }
                    map[c] = copy;
                }
                catch (Exception e)
                {
                    Debug.LogException(e.InnerException ?? e);
                }
            }
            foreach (Transform child in source.tf.children)
            {
                CloneTree(child.go, go.tf, scene, map);
            }
            return go;
        }
    }
}
