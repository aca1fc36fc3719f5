// Stand-in for the Unity engine's UI and audio namespaces: only what the game's scripts use.
namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
        public Color color;
    }
}

namespace UnityEngine.Audio { }
