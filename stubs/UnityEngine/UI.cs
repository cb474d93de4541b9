// A plain stand-in for the Unity engine's UI: there is no screen, so these keep what they are given.
namespace UnityEngine.UI {

    public class Image : Behaviour {
        public Color color = Color.white;
    }

    public class Text : Behaviour {
        public string text = "";
        public Color color = Color.white;
    }

    public class Slider : Behaviour {
        public float value;
    }
}
