// Stand-in for the Unity engine's UI: the components hold what they would show; the host prints them.
namespace UnityEngine
{
    public class RectTransform : Component
    {
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = string.Empty;
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;

        public void SetNativeSize()
        {
        }
    }

    public class InputField : Behaviour
    {
        public string text = string.Empty;
    }

    public class Toggle : Behaviour
    {
        public bool isOn = true;
    }

    public class GridLayoutGroup : Behaviour
    {
    }
}
