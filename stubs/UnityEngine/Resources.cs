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

        /// <summary>
        /// Only text files load here, and a T that TextAsset cannot be cast to fails the cast,
        /// unlike Unity.
        /// </summary>
        public static T Load<T>(string path) where T : Object
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
            if (!File.Exists(file))
            {
                file = Path.ChangeExtension(file, ".txt");
            }
            return File.Exists(file) ? (T)(Object)new TextAsset(File.ReadAllText(file)) : null;
        }
    }
}
