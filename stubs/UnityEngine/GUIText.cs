// Stand-in for Unity's UnityEngine: GUIText (text kept, nothing drawn)
namespace UnityEngine
{
    public class GUIText : Behaviour
    {
        public string text = "";
    }
}
