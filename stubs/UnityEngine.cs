// Stand-in for Unity's UnityEngine: plain objects and components, no engine behind them.
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        // As in Unity, a missing object tests false.
        public static implicit operator bool(Object obj) => obj != null;
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new() => new T();
    }

    public class GameObject : Object
    {
        private readonly List<Component> components = new();

        public GameObject(string name)
        {
            this.name = name;
        }

        public GameObject gameObject => this;

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { name = name, gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();
    }

    public class Component : Object
    {
        public GameObject gameObject;
    }

    public class MonoBehaviour : Component
    {
    }

    public class Sprite : Object
    {
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }
    }

    /// <summary>
    /// No engine reads the bundle's bytes here: any stream opens, and each asset asked for is a
    /// new empty asset of that name. A missing resource (null stream) gives null, as in Unity.
    /// </summary>
    public class AssetBundle : Object
    {
        public static AssetBundle LoadFromStream(Stream stream) => stream == null ? null : new AssetBundle();

        public T LoadAsset<T>(string name) where T : Object, new() => new T { name = name };
    }
}
