// Stand-in for Unity's UI (UnityEngine.UI, UnityEngine.EventSystems) and placeholders for the
// namespaces UnityEngine.SocialPlatforms and UnityEngine.SceneManagement. Not Unity: the UI
// keeps its values, and a ScrollRect moves its content over its scrollable length.
namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
        public RectTransform rectTransform => (RectTransform)transform;
    }

    public class Slider : Behaviour
    {
        public float normalizedValue;
    }

    public class ScrollRect : Behaviour
    {
        public RectTransform content;
        float horizontal, vertical = 1;

        Vector2 Scrollable => new Vector2(content.sizeDelta.x - ((RectTransform)transform).sizeDelta.x, content.sizeDelta.y - ((RectTransform)transform).sizeDelta.y);

        public float horizontalNormalizedPosition
        {
            get => horizontal;
            set
            {
                horizontal = value;
                if (content != null) content.localPosition = new Vector3(-value * Scrollable.x, content.localPosition.y);
            }
        }

        // 1 is the top of the content and 0 its bottom.
        public float verticalNormalizedPosition
        {
            get => vertical;
            set
            {
                vertical = value;
                if (content != null) content.localPosition = new Vector3(content.localPosition.x, (1 - value) * Scrollable.y);
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour
    {
        public static EventSystem current;
        // The button being pressed.
        public GameObject currentSelectedGameObject;
    }
}

namespace UnityEngine.SocialPlatforms
{
    public class Placeholder
    {
    }
}

namespace UnityEngine.SceneManagement
{
    public class Placeholder
    {
    }
}
