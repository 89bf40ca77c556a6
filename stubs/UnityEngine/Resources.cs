// Stand-in for Unity's UnityEngine: Resources (ScriptableObjects from Unity text assets beside the program) and ScriptableObject
using System;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)CreateInstance(typeof(T));
        }

        public static ScriptableObject CreateInstance(Type type)
        {
            ScriptableObject obj = (ScriptableObject)Activator.CreateInstance(type, true);
            obj.name = "";
            return obj;
        }
    }

    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        public static Object Load(string path, Type type)
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".asset");
            if (!typeof(ScriptableObject).IsAssignableFrom(type) || !File.Exists(file))
                return null;

            ScriptableObject obj = ScriptableObject.CreateInstance(type);
            obj.name = Path.GetFileName(path);
            bool body = false;
            foreach (string line in File.ReadAllLines(file))
            {
                if (line.StartsWith("---"))
                {
                    body = true;
                    continue;
                }
                if (!body || line.Length < 3 || !line.StartsWith("  ") || line[2] == ' ' || line[2] == '-')
                    continue;
                int colon = line.IndexOf(':');
                if (colon < 0)
                    continue;
                string name = line.Substring(2, colon - 2);
                string value = line.Substring(colon + 1).Trim();
                if (name == "m_Name")
                {
                    obj.name = Unquote(value);
                    continue;
                }
                FieldInfo field = FindField(type, name);
                if (field == null)
                    continue;
                object converted = Convert(value, field.FieldType);
                if (converted != null)
                    field.SetValue(obj, converted);
            }
            return obj;
        }

        static FieldInfo FindField(Type type, string name)
        {
            for (Type t = type; t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
                if (f != null)
                    return f;
            }
            return null;
        }

        static string Unquote(string value)
        {
            if (value.Length >= 2 && value[0] == '\'' && value[value.Length - 1] == '\'')
                return value.Substring(1, value.Length - 2).Replace("''", "'");
            if (value.Length >= 2 && value[0] == '"' && value[value.Length - 1] == '"')
                return value.Substring(1, value.Length - 2).Replace("\\\"", "\"");
            return value;
        }

        static object Convert(string value, Type type)
        {
            try
            {
                if (type == typeof(string))
                    return Unquote(value);
                if (type == typeof(bool))
                    return value == "1" || value.ToLowerInvariant() == "true";
                if (type.IsEnum)
                {
                    int n;
                    return int.TryParse(value, out n) ? Enum.ToObject(type, n) : Enum.Parse(type, value, true);
                }
                if (type.IsPrimitive || type == typeof(decimal))
                    return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
            }
            return null;
        }
    }
}
