// Stand-in for Unity's UnityEngine: LayerMask (built-in layers and the project's user layers from ProjectSettings/TagManager.asset)
using System;
using System.IO;
using System.Text.RegularExpressions;

namespace UnityEngine
{
    public struct LayerMask
    {
        static string[] sNames;

        static string[] Names
        {
            get
            {
                if (sNames == null)
                {
                    string[] names = new string[32];
                    names[0] = "Default";
                    names[1] = "TransparentFX";
                    names[2] = "Ignore Raycast";
                    names[4] = "Water";
                    names[5] = "UI";
                    // Names come from a TagManager.asset beside the executable; without it only
                    // the five built-in layers resolve, unlike Unity, which has the project's
                    // layers.
                    string file = Path.Combine(AppContext.BaseDirectory, "ProjectSettings", "TagManager.asset");
                    if (File.Exists(file))
                    {
                        Regex regex = new Regex(@"^\s*(?:Builtin|User) Layer (\d+):[ \t]*(.*?)\s*$");
                        foreach (string line in File.ReadAllLines(file))
                        {
                            Match m = regex.Match(line);
                            int index;
                            if (m.Success && int.TryParse(m.Groups[1].Value, out index) && index >= 0 && index < 32 && m.Groups[2].Value.Length > 0)
                                names[index] = m.Groups[2].Value;
                        }
                    }
                    sNames = names;
                }
                return sNames;
            }
        }

        public static int NameToLayer(string layerName)
        {
            return string.IsNullOrEmpty(layerName) ? -1 : Array.IndexOf(Names, layerName);
        }

    }
}
