// Stand-in for Unity's UnityEngine.Resources: text files beside the assembly and host-registered prefabs.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        public static Object Load(string path)
        {
            return Host.Prefab(path);
        }

        public static T Load<T>(string path) where T : Object
        {
            if (typeof(T) == typeof(TextAsset))
            {
                foreach (string ext in new[] { ".json", ".txt" })
                {
                    string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ext);
                    if (File.Exists(file))
                    {
                        return (T)(Object)new TextAsset(File.ReadAllText(file));
                    }
                }
                return null;
            }
            return Load(path) as T;
        }
    }
}
