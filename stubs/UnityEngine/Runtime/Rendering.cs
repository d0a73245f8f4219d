// Stand-in for Unity's UnityEngine.Renderer family, Material, Mesh and MeshFilter: rendering kept as plain data.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        // Property values by name, in a list so that Instantiate copies them.
        private List<Property> properties = new List<Property>();

        internal Material()
        {
        }

        public Material(Material source)
        {
            if (source != null)
            {
                name = source.name;
                foreach (Property p in source.properties)
                {
                    properties.Add(new Property { name = p.name, value = p.value });
                }
            }
        }

        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        public Texture mainTexture
        {
            get { return GetTexture("_MainTex"); }
            set { SetTexture("_MainTex", value); }
        }

        public Vector2 mainTextureOffset
        {
            get { return Get("_MainTex Offset", Vector2.zero); }
            set { Set("_MainTex Offset", value); }
        }

        public void SetFloat(string name, float value)
        {
            Set(name, value);
        }

        public float GetFloat(string name)
        {
            return Get(name, 0f);
        }

        public void SetColor(string name, Color value)
        {
            Set(name, value);
        }

        public Color GetColor(string name)
        {
            return Get(name, new Color(1f, 1f, 1f, 1f));
        }

        public void SetTexture(string name, Texture value)
        {
            Set(name, value);
        }

        public Texture GetTexture(string name)
        {
            return Get<Texture>(name, null);
        }

        private void Set(string name, object value)
        {
            Property found = properties.Find(p => p.name == name);
            if (found == null)
            {
                properties.Add(found = new Property { name = name });
            }
            found.value = value;
        }

        private T Get<T>(string name, T fallback)
        {
            Property found = properties.Find(p => p.name == name);
            return found != null && found.value is T ? (T)found.value : fallback;
        }

        private sealed class Property
        {
            public string name;
            public object value;
        }
    }

    public sealed class Mesh : Object
    {
        public Bounds bounds { get; set; } = new Bounds(Vector3.zero, new Vector3(1, 1, 1));
    }

    public sealed class MeshFilter : Component
    {
        private Mesh meshValue;

        public Mesh mesh
        {
            get
            {
                if (meshValue == null)
                {
                    meshValue = new Mesh();
                    meshValue.name = "Mesh";
                }
                return meshValue;
            }
            set { meshValue = value; }
        }

        public Mesh sharedMesh
        {
            get { return meshValue; }
            set { meshValue = value; }
        }
    }

    public class Renderer : Component
    {
        private bool rendererEnabled = true;
        private Material materialValue;
        // Whether materialValue is this renderer's own instance; a copy made by Instantiate starts sharing it.
        [NonSerialized]
        private bool ownsMaterial;

        public bool enabled
        {
            get { return rendererEnabled; }
            set { rendererEnabled = value; }
        }

        public Material sharedMaterial
        {
            get { return materialValue; }
            set
            {
                materialValue = value;
                ownsMaterial = false;
            }
        }

        // As in Unity, the first read gives this renderer its own copy of the shared material.
        public Material material
        {
            get
            {
                if (!ownsMaterial)
                {
                    Material source = materialValue;
                    materialValue = source != null ? new Material(source) : new Material();
                    materialValue.name = (source != null ? source.name : "Default-Material") + " (Instance)";
                    ownsMaterial = true;
                }
                return materialValue;
            }
            set
            {
                materialValue = value;
                ownsMaterial = true;
            }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = new Color(1f, 1f, 1f, 1f);
    }
}
