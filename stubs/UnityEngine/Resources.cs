// Stand-in for Unity's UnityEngine: Resources (ScriptableObjects from Unity text assets beside the program) and ScriptableObject
using System;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
    }

    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".asset");
            if (!File.Exists(file))
                return null;

            // Each call makes a new object; Unity returns the asset it already loaded.
            T obj = (T)Activator.CreateInstance(typeof(T), true);
            obj.name = Path.GetFileName(path);
            bool body = false;
            foreach (string line in File.ReadAllLines(file))
            {
                body |= line.StartsWith("---");
                int colon = line.IndexOf(':');
                if (!body || colon < 3 || !line.StartsWith("  ") || line[2] == ' ')
                    continue;
                string name = line.Substring(2, colon - 2);
                string value = line.Substring(colon + 1).Trim();
                if (name == "m_Name")
                    obj.name = value;
                FieldInfo field = typeof(T).GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                // Only string fields are set here; Unity restores every serialized field.
                if (field != null && field.FieldType == typeof(string))
                    field.SetValue(obj, value);
            }
            return obj;
        }
    }
}
