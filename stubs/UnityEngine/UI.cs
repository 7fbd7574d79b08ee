// Stand-in for Unity's UI (UnityEngine.UI): Text, Image, Button, ScrollRect and their bases; state only, nothing drawn.
namespace UnityEngine
{
    public class UIBehaviour : MonoBehaviour { }
}

namespace UnityEngine.UI
{
    public class Graphic : UIBehaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
        public void SetNativeSize() { }
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
    }

    public class ScrollRect : UIBehaviour
    {
        public RectTransform content;
    }
}
