// Stand-in for the Unity engine's UI types: only the members the scripts call. The scripts name
// UnityEngine.SceneManagement and UnityEngine.Advertisements in using lines and call nothing in them.
namespace UnityEngine.UI
{
    public class Slider : Component
    {
        public float value;
    }

    public class Text : Component
    {
        public string text = "";
    }
}

namespace UnityEngine.SceneManagement
{
}

namespace UnityEngine.Advertisements
{
}
