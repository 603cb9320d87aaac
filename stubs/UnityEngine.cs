// Stand-in for the Unity engine, which holds no shaders here: only the members that are called.
namespace UnityEngine
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Reflection;

    public class Object
    {
        public string name;

        public static T Instantiate<T>(T original) where T : Object => (T)original.Copy();

        internal virtual Object Copy() => (Object)MemberwiseClone();
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal List<GameObject> children = new List<GameObject>();

        public T AddComponent<T>() where T : Component => (T)Add(typeof(T));

        internal Component Add(Type type)
        {
            Component component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T[] GetComponentsInChildren<T>() => components.OfType<T>().Concat(children.SelectMany(c => c.GetComponentsInChildren<T>())).ToArray();

        public void SendMessage(string methodName)
        {
            foreach (Component component in components)
            {
                // A method no component has is skipped silently here, unlike Unity, whose default
                // SendMessage logs an error when nothing receives it.
                component.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(component, null);
            }
        }

        internal override Object Copy()
        {
            GameObject copy = (GameObject)base.Copy();
            copy.children = children.Select(c => (GameObject)c.Copy()).ToList();
            // Components are copied field by field, so references they hold still point into the
            // original hierarchy, unlike Unity's Instantiate, which remaps them to the copy and
            // adds a (Clone) suffix to the name.
            copy.components = components.Select(c => (Component)c.Copy()).ToList();
            copy.components.ForEach(c => c.gameObject = copy);
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
    }

    public class MonoBehaviour : Component
    {
    }

    public class Renderer : Component
    {
    }

    public class Shader : Object
    {
        public static Shader Find(string name) => null;
    }

    // A text file, one GameObject a line: its path ("root/child"), then its components' names.
    public class AssetBundle : Object
    {
        private readonly List<GameObject> roots = new List<GameObject>();

        public static AssetBundle LoadFromFile(string path)
        {
            if (!File.Exists(path))
            {
                return null;
            }
            AssetBundle bundle = new AssetBundle();
            Dictionary<string, GameObject> byPath = new Dictionary<string, GameObject>();
            foreach (string[] words in File.ReadAllLines(path).Select(l => l.Split(' ', StringSplitOptions.RemoveEmptyEntries)).Where(w => w.Length > 0))
            {
                int slash = words[0].LastIndexOf('/');
                GameObject gameObject = byPath[words[0]] = new GameObject { name = words[0].Substring(slash + 1) };
                (slash < 0 ? bundle.roots : byPath[words[0].Substring(0, slash)].children).Add(gameObject);
                foreach (string type in words.Skip(1))
                {
                    gameObject.Add(typeof(Object).Assembly.GetType("UnityEngine." + type));
                }
            }
            return bundle;
        }

        public T LoadAsset<T>(string name) where T : Object => roots.Find(r => r.name == name) as T;
    }
}
