/*
 * Stand-in for Unity's UI (namespace UnityEngine.UI): Text, Image and Button, each a component on its
 * GameObject with only the members that src/ and the start use. Nothing is drawn; the start prints them.
 */
namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
        public Color color = new Color(1, 1, 1, 1);
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
    }
}
